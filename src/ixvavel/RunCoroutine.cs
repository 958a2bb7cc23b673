using System.Collections;
using UnityEngine;

namespace ixvavel
{
    /// <summary>
    /// Runs a coroutine for code that is not a MonoBehaviour, on a hidden runner object.
    /// </summary>
    public class RunCoroutine : MonoBehaviour
    {
        static RunCoroutine runner;

        public static Coroutine Run(IEnumerator routine)
        {
            if (null == runner)
            {
                runner = new GameObject("RunCoroutine").AddComponent<RunCoroutine>();
            }
            return runner.StartCoroutine(routine);
        }
    }
}
