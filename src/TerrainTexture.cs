/*
 * Samples the active terrain's splat map to report which painted texture layer lies under a world
 * position. The constructor copies the whole alphamap once, so later lookups are plain array
 * reads, and painting done afterwards is only seen by a new instance.
 */
using UnityEngine;

public class TerrainTexture
{
	private TerrainData mTerrainData;

	private Terrain myTerain;

	private int mNumTextures;

	private float[,,] mSplatmapData;

	private Vector3 terPosition;

	private int alphamapWidth;

	private int alphamapHeight;

	private Vector3 TerrainCord = default(Vector3);

	public TerrainTexture()
	{
		myTerain = Terrain.activeTerrain;
		terPosition = myTerain.transform.position;
		mTerrainData = myTerain.terrainData;
		alphamapWidth = mTerrainData.alphamapWidth;
		alphamapHeight = mTerrainData.alphamapHeight;
		mSplatmapData = mTerrainData.GetAlphamaps(0, 0, alphamapWidth, alphamapHeight);
		// GetAlphamaps returns a [height, width, layers] array, so the total length divided by one
		// layer's cell count gives the layer count; for example 512 x 512 x 4 is 1048576 / 262144
		// = 4.
		mNumTextures = mSplatmapData.Length / (alphamapWidth * alphamapHeight);
	}

	public int GetTextureID(Vector3 playerPos)
	{
		// The position is made relative to the terrain corner and scaled to alphamap cells, so it
		// must lie over the terrain to index the array; x 250 on a 1000 wide terrain with a 512
		// map lands in column 128.
		TerrainCord.x = (playerPos.x - terPosition.x) / mTerrainData.size.x * alphamapWidth;
		TerrainCord.z = (playerPos.z - terPosition.z) / mTerrainData.size.z * alphamapHeight;
		int result = 0;
		// The first layer weighted above 0.5 wins, and a blended spot with no such layer reports
		// 0.
		for (int i = 0; i < mNumTextures; i++)
		{
			if (mSplatmapData[(int)TerrainCord.z, (int)TerrainCord.x, i] > 0.5f)
			{
				result = i;
				break;
			}
		}
		return result;
	}
}
