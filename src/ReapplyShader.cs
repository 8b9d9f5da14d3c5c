using UnityEngine;


//used for Iphone 3g etc. to reset "Mobile/Diffuse" shaders which can disappear
public class ReapplyShader : MonoBehaviour {
	
	void Start () 
	{
		if (GetComponent <Renderer>() != null)
		{
			// Only shaders named "Mobile/Diffuse" are reassigned, using the shader found by that
			// same name; others are left alone.
			for (int counter = 0; counter < GetComponent <Renderer>().sharedMaterials.Length; counter++)
			{
				Debug.Log (GetComponent <Renderer>().sharedMaterials[counter].shader.name);
				if (GetComponent <Renderer>().sharedMaterials[counter].shader.name == "Mobile/Diffuse")
				{
					GetComponent <Renderer>().sharedMaterials[counter].shader = Shader.Find ("Mobile/Diffuse");
				}
			}
		}
	}
}
