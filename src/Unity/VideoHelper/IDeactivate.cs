/*
 * Single-method contract for anything that can be switched off by Deactivate.
 */
using UnityEngine;

namespace Unity.VideoHelper
{
    public interface IDeactivate
    {
        void Deactivate();
    }
}
