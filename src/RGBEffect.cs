/*
 * Camera post effect that renders through a shader with separate offsets for the red, green and
 * blue channels. CheckResources builds the material from rgbShader on demand and, when the effect
 * is unsupported, disables it so OnRenderImage just copies the image through. Each rendered frame
 * pushes the three shift vectors to the shader before the blit.
 */
using UnityEngine;
using UnityEngine.Rendering; 
using UnityStandardAssets.ImageEffects;
 
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class RGBEffect : PostEffectsBase
{
	public Shader rgbShader;                                    
	private Material rgbMaterial;

	public Vector2 redShift = new Vector2(0.005f,0.000f);
	public Vector2 greenShift = new Vector2(0.000f,0.005f);
	public Vector2 blueShift = new Vector2(-0.005f,0.000f);
 
	public override bool CheckResources () {
		CheckSupport (false);

		rgbMaterial = CheckShaderAndCreateMaterial (rgbShader, rgbMaterial);

		if (!isSupported)
			ReportAutoDisable ();
		return isSupported;
	}
 
	void OnDisable () {
		// The material is destroyed on disable, so CheckResources recreates it when the effect is
		// next used.
		if (rgbMaterial)
			DestroyImmediate (rgbMaterial);
	}

	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		if (CheckResources() == false) {
			// Copies the source unchanged so the camera still shows an image.
			Graphics.Blit (source, destination);
			return;
		}

		// Assign the values to the shader
		rgbMaterial.SetVector("_RedShift", redShift);
		rgbMaterial.SetVector("_GreenShift", greenShift);
		rgbMaterial.SetVector("_BlueShift", blueShift);
		Graphics.Blit(source, destination, rgbMaterial);
	}
}
