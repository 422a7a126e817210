/*
 * Converts between a tk2d sprite's geometry and pixel coordinates in its atlas texture.
 * GetTexelBounds scales two of the sprite's UV corners by the texture size. WorldToTexel finds how
 * far a world point lies across the sprite's local rectangle, maps that fraction onto the sprite's
 * UV range, and scales the result to pixels. Both methods read the definition for the sprite's
 * current spriteId and the size of the renderer's shared main texture.
 */
using UnityEngine;

public class tk2dUVCalculation {
	public static void GetTexelBounds(out Vector2 min, out Vector2 max, tk2dSprite sprite) {
		var spriteDefinition = sprite.collection.spriteDefinitions[sprite.spriteId];
		var textureWidth = sprite.renderer.sharedMaterial.mainTexture.width;
		var textureHeight = sprite.renderer.sharedMaterial.mainTexture.height;

		// UV corner 0 is taken as the low corner and corner 3 as the high one. Example: UVs (0.25,
		// 0.5) and (0.5, 0.75) on a 1024 by 1024 texture give (256, 512) to (512, 768).
		min = spriteDefinition.uvs[0];
		max = spriteDefinition.uvs[3];
		
		min.x *= textureWidth;
		min.y *= textureHeight;
		
		max.x *= textureWidth;
		max.y *= textureHeight;
	}

	public static Vector2 WorldToTexel(Vector3 worldMousePosition, tk2dSprite sprite)
	{
		Vector3 localPoint = sprite.transform.InverseTransformPoint(worldMousePosition);
		//Convert localPoint to texelpoint!
		var spriteDefinition = sprite.collection.spriteDefinitions[sprite.spriteId];
		
		// Positions 0 and 1 give the sprite's local width, and positions 0 and 2 its height. The
		// fractions run from 0 to 1 inside the sprite and fall outside that range beyond it.
		float objectWidth = spriteDefinition.positions[1].x - spriteDefinition.positions[0].x;
		float localPointX = localPoint.x - spriteDefinition.positions[0].x;
		float percentageInPlane = localPointX / objectWidth;
		
		float objectHeight = spriteDefinition.positions[2].y - spriteDefinition.positions[0].y;
		float localPointY = localPoint.y - spriteDefinition.positions[0].y;
		float percentageInPlaneY = localPointY / objectHeight;

		float percentageInTextureWidth = spriteDefinition.uvs[1].x - spriteDefinition.uvs[0].x;
		// Example: a point 30% across a sprite whose UVs run from 0.5 to 0.75 gives 0.5 + 0.25 *
		// 0.3 = 0.575, which is texel 294.4 on a 512-wide texture.
		percentageInTextureWidth = spriteDefinition.uvs[0].x + (percentageInTextureWidth * percentageInPlane);

		float percentageInTextureHeight = spriteDefinition.uvs[2].y - spriteDefinition.uvs[0].y;
		percentageInTextureHeight = spriteDefinition.uvs[0].y + (percentageInTextureHeight * percentageInPlaneY);
		
		var mainTexture = sprite.renderer.sharedMaterial.mainTexture;
		// The Vector3 converts implicitly to the Vector2 return type, dropping z. Texel values
		// keep their fractions.
		return new Vector3(percentageInTextureWidth * mainTexture.width, percentageInTextureHeight * mainTexture.height, 0);
	}
}
