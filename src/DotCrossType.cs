/*
 * Two-value choice between a dot and a cross marker.
 */
using UnityEngine;

public enum DotCrossType
{
    Dot,
    Cross
}
