using System;
using UnityEngine;

namespace Script.LoginFolder
{
    /// <summary>
    /// A login screen's server: raises OnErrorOccurred when a request to the backend fails, so the error board can show.
    /// </summary>
    public abstract class Server : MonoBehaviour
    {
        public event Action OnErrorOccurred;

        protected void RaiseError()
        {
            OnErrorOccurred?.Invoke();
        }
    }
}
