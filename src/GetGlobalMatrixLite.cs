/*
 * Every frame, even in edit mode, sends this object's rotation to shaders as the global matrix
 * _LightMatrix.
 */
using UnityEngine;

[ExecuteAlways]
public class GetGlobalMatrixLite : MonoBehaviour
{
	void Update() 
	{
		Shader.SetGlobalMatrix("_LightMatrix", Matrix4x4.Rotate(transform.rotation));
	}
}
