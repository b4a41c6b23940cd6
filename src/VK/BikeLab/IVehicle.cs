/*
 * Vehicle contract exposing its Rigidbody, acceleration, speed and turn limits, and reset; getup
 * defaults h to 0.1 and turn to 0.
 */
using UnityEngine;

namespace VK.BikeLab
{
	public interface IVehicle {
		Rigidbody getRigidbody();
		float getMaxForwardAcceleration();
		float getMaxBrakeAcceleration();
		float getMaxSidewaysAcceleration(float velocity);
		float getMaxVelocity(float radius);
		float getRadiusSteer(float radius);
		float getTurnRadius();
		float getTurnDir();
		void reset();
		void getup(float h=0.1f, float turn=0.0f);

	}
}
