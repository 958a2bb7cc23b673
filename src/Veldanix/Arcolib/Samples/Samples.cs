using System.Linq;
using UnityEngine;


namespace Veldanix.Arcolib.Samples
{
	/// <summary>
	/// This scripts is a simple demostration of BarcodeTracker in Unity.
	/// </summary>
	public class SimpleBarcodeSetup : MonoBehaviour {

		public Texture2D inputImage;

		BarcodeTracker _tracker;
		BarcodeSymbolFrame _result;
		DeviceCalibration _calibration;
		TrackerOptions _options;
		InputSource _input;

		int _foundSymbolCount;// To store number of symbols found	
		Rect _labelPos;

		void Start () {

			_input = new Texture2DInput(inputImage);

			// Initializes a fresh BarcodeSymbolFrame
			_result = new BarcodeSymbolFrame ();

			// Very simple calibration, we do not need anything extra for this demo
			_calibration = new DeviceCalibration (_input.width, _input.height, /* correctionAngle = */0.0f, /* correctionRatio = */0.0f);

			// Allows as many symbols per frame as a frame can hold.
			_options = new TrackerOptions( Config.SYMBOL_FRAME_MAX_SYMBOLS, /* sizeRatio = */ 100 );

			_tracker = new BarcodeTracker( _calibration, _options );
			// The input has to be assigned before Start so the tracker has frames to read.
			_tracker.input = _input;

			_tracker.Start ();
		}

		// Update is called once per frame
		void Update () {


			// The count changes only when QueryFrame returns true, so a frame that yields nothing
			// keeps the last count on screen.
			if ( _tracker.QueryFrame(ref _result) )
			{
				_foundSymbolCount = _result.symbolCount;
			}
		}

		void OnDestroy () {
			if (_tracker) {
				_tracker.Stop ();
			}
		}

		void OnGUI () {

		    int canvasWidth = Screen.width;
		    int canvasHeight = Screen.height;

			// _labelPos is reused for every element, so each Set must come right before the call
			// that draws with it.
			_labelPos.Set(20, 20, canvasWidth, canvasHeight);
			GUI.Label (_labelPos, "This demo is only to understand the basics of BarcodeTracker configuration.");
			// Centres a 300x180 box; on a 1920x1080 screen it spans x 810 to 1110 and y 440 to
			// 620.
			_labelPos.Set (canvasWidth / 2 - 150, canvasHeight / 2 - 100, 300, 180);
			GUI.DrawTexture (_labelPos, inputImage);
			// Places the count 5 pixels below the image box, which ends at canvasHeight / 2 + 80.
			_labelPos.Set (canvasWidth / 2 - 110, canvasHeight / 2 + 105, canvasWidth, canvasHeight);
			GUI.Label (_labelPos, "BarcodeTracker has found " + _foundSymbolCount + " symbols.");
		}

			
	}
	/// <summary>
	/// This scripts is a simple demostration of FeaturesTracker in Unity.
	/// </summary>
	public class SimpleFeaturesSetup : MonoBehaviour {

	public TextAsset trainingData;
	public Texture2D inputImage;

	FeaturesTracker _tracker;
	FeaturesModel _dataModel;
	FeaturesSymbolFrame _result;
	DeviceCalibration _calibration;
	TrackerOptions _options;
	InputSource _input;

	int _foundSymbolCount;
	Rect _labelPos;

	void Start () {

		_input = new Texture2DInput(inputImage);
		
		_result = new FeaturesSymbolFrame ();

		// Very simple calibration, we do not need anything extra for this demo
		_calibration = new DeviceCalibration (_input.width, _input.height, /* correctionAngle: */0.0f, /* correctionRatio: */0.0f);

		// Allows at most 3 symbols per frame here, fewer than the barcode sample's 10.
		_options = new TrackerOptions( /* maxsymbols = */3, /* sizeRatio = */ 100 );

		_dataModel = new FeaturesModel ();

		// Loading data from a File
		_dataModel.Read(trainingData);

		_tracker = new FeaturesTracker (_calibration, _options);

		// FeaturesTracker can performs multiple trainigs
		_tracker.AppendTrainingData(_dataModel);


		_tracker.input = _input;

		_tracker.Start ();
	}

	// Update is called once per frame
	void Update () {
	
			if ( _tracker.QueryFrame(ref _result) ) {
				_foundSymbolCount = _result.symbolCount;
			}
	}

	void OnDestroy () {
		// The tracker is stopped only when it exists, which covers a Start that failed before
		// creating it.
		if (_tracker) {
			_tracker.Stop ();
		}
	}


	void OnGUI () {
		int canvasWidth = Screen.width;
		int canvasHeight = Screen.height;

		_labelPos.Set(20, 20, canvasWidth, canvasHeight);
		GUI.Label (_labelPos, "This demo is only to understand the basics of FeaturesTracker configuration.");
		// The image box here is 200x200, so the count label sits 5 pixels below y canvasHeight / 2
		// + 100.
		_labelPos.Set (canvasWidth / 2 - 100, canvasHeight / 2 - 100, 200, 200);
		GUI.DrawTexture (_labelPos, inputImage);
		_labelPos.Set (canvasWidth / 2 - 110, canvasHeight / 2 + 105, canvasWidth, canvasHeight);
		GUI.Label (_labelPos, "FeaturesTracker has found " + _foundSymbolCount + " symbols.");

	}

	}
}
