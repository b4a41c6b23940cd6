/*
 * Single-method contract for anything that can be switched on by Activate.
 */
using UnityEngine;

namespace Unity.VideoHelper
{
    public interface IActivate
    {
        void Activate();
    }
}
