/*
 * Computes drag-free projectile motion for subclasses from shared fields: launch speed v, launch
 * angle in degrees, gravity g and elapsed time t; velocities, position, heading and peak height
 * all derive from them.
 */
using UnityEngine;

public abstract class ProjectileMotion : MonoBehaviour
{
    protected float t;
    protected float angleInDegrees;
    protected float v;
    protected float g;
    protected float y;

    protected float Vx(){
        return v*Mathf.Cos(Mathf.Deg2Rad*angleInDegrees);
    }
    protected float Vy(){
        // Vertical speed falls linearly with t and turns negative after the apex.
        return v*Mathf.Sin(Mathf.Deg2Rad*angleInDegrees) - g*t;
    }

    /// <summary>
    /// 現在速度を求める
    /// </summary>
    protected float Vxy(){
        float vx = Vx();
        float vy = Vy();
        return Mathf.Sqrt(vx*vx + vy*vy);
    }
    /// <summary>
    /// X座標を得る
    /// </summary>
    /// <returns>通過時間における水平移動距離</returns>
    protected float XPosition(){
        return Vx() * t;
    }
    /// <summary>
    /// Y座標を得る
    /// </summary>
    /// <returns>通過時間における垂直移動距離</returns>
    protected float YPosition(){
        // Example: v=10, angle 90, g=10, t=1 gives 10−5=5.
        return v * Mathf.Sin(Mathf.Deg2Rad*angleInDegrees) * t - 0.5f * g * t * t;
    }
    /// <summary>
    /// 現在の進行方向を得る
    /// </summary>
    protected float Theta(){
        // Atan2 keeps the quadrant, so the heading is 0 at the apex and negative while falling.
        return Mathf.Rad2Deg*Mathf.Atan2(Vy(), Vx());
    }
   /// <summary>
    /// 最高到達点を求める
    /// </summary>
    protected float GetMaximumHeight(){
        float v_sin = v * Mathf.Sin(Mathf.Deg2Rad*angleInDegrees);
        // Example: v=10, angle 90, g=10 gives 100/20=5.
        return v_sin*v_sin/(2*g);
    }
}
