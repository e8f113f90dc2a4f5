/*
 * Serializable holder of one time value, editable in the Unity inspector.
 */
using System;

namespace Tellafen.FarlandSkies.Core.DotParams
{
    [Serializable]
    public class DotParam
    {
        public float Time;
    }
}
