/*
 * Draws a red cross at the ground position of each StartMission under "Missions" onto a
 * transparent 512-pixel texture. When the on-screen button is pressed, it saves the texture as
 * Minimap.png one folder above the data path.
 */
using UnityEngine;

public class GenerateMap : MonoBehaviour {

	StartMission[] allLevelPositions ;
	int sizePNG = 512 ;
	float ratioMap2D3D ;

	Texture2D myMiniMap;

	void Awake() {
		allLevelPositions = GameObject.Find("Missions").GetComponentsInChildren<StartMission>();
		// 3400 world units span the image, so one pixel is about 6.64 units.
		ratioMap2D3D = sizePNG / 3400f ;

		myMiniMap = new Texture2D(sizePNG, sizePNG, TextureFormat.ARGB32, false);
		for (int x = 0; x < sizePNG; x++)
		{
			for (int y = 0; y < sizePNG; y++)
			{
				myMiniMap.SetPixel (x, y, Color.clear);
			}
		}

	}



	void OnGUI() {
		if ( GUI.Button(new Rect(0,0,100,50), "Generate Map")) {


			// Each press draws onto the same texture again.
			foreach( StartMission v in allLevelPositions ){
				DrawCross(ProjectionMap(v.transform.position.x), ProjectionMap(v.transform.position.z));
			}

			myMiniMap.Apply();
			System.IO.File.WriteAllBytes(Application.dataPath + "/../Minimap.png", myMiniMap.EncodeToPNG());

		}
	}

	int ProjectionMap( float v ){
		// The world origin maps to the image centre. For example, x = 0 gives pixel 256 and x =
		// -1700 gives 0.
		return Mathf.RoundToInt( (v*ratioMap2D3D+(sizePNG/2f)) );
	}

	void  DrawCross( int x, int y ){
		myMiniMap.SetPixel(x, y, Color.red);
		// Each arm is drawn only when it stays inside the image.
		if( x > 0 )
			myMiniMap.SetPixel(x-1, y, Color.red);
		if( x < sizePNG-1 )
			myMiniMap.SetPixel(x+1, y, Color.red);
		if( y > 0 )
			myMiniMap.SetPixel(x, y-1, Color.red);
		if( y < sizePNG-1 )
			myMiniMap.SetPixel(x, y+1, Color.red);

	}

}
