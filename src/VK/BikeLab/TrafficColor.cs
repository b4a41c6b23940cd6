/*
 * Traffic light colors Red, Yellow and Green; Red is the default.
 */
using UnityEngine;

namespace VK.BikeLab
{
    public enum TrafficColor { Red, Yellow, Green };
}
