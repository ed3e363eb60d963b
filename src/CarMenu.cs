/*
 * Builds the menu's car preview. Awake loads the car prefab chosen by Config.CAR and parents it
 * here, places the two smoke emitters behind wheels 2 and 3, applies smoke colour, tire model and
 * body texture, and starts the spin-and-smoke effect. Update spins wheels 2 and 3 at
 * speedRotateTire degrees per second; ActiveSmokeColor sets that speed to 800 or 0 and switches
 * particle emission to match. With Config.DirectStartGame set, the whole parent object is
 * deactivated before anything is loaded.
 */
using UnityEngine;
using System.IO;

public class CarMenu : MonoBehaviour
{
	private CarInfo carInfo;
	public ParticleSystem[] SmokeParticles;
	public float speedRotateTire;
	
	private void Awake()
	{
		if(Config.DirectStartGame)
		{
			this.enabled=false;
			this.transform.parent.gameObject.SetActive(false);
			return;
		}
		GameObject car=Instantiate(Resources.Load("carModel/Car"+Config.CAR), this.transform.position, this.transform.rotation) as GameObject;

		car.transform.parent=this.transform;
		car.transform.localScale=this.transform.localScale;
		car.name="Player";
		
		this.carInfo=car.GetComponent<CarInfo>();
		
		// The offset is Vector3.back times 0.2 in world space, so each emitter sits 0.2 units
		// along world -Z from its wheel.
		this.SmokeParticles[0].transform.position=this.carInfo.wheels[2].position+(Vector3.back*0.2f);
		this.SmokeParticles[1].transform.position=this.carInfo.wheels[3].position+(Vector3.back*0.2f);
		
		this.ChangeSmokeColor(Config.COLORSMOKE);
		this.ChangeTire(Config.TIRE);
		this.SetMainTexture();
		
		this.ActiveSmokeColor(true);
		
	}
	
	private void Update()
	{
		this.carInfo.wheels[2].Rotate(this.speedRotateTire * Time.deltaTime, 0, 0);
		this.carInfo.wheels[3].Rotate(this.speedRotateTire * Time.deltaTime, 0, 0);
	}
	
	public void ActiveSmokeColor(bool yes)
	{
		if(yes)
		{
			this.speedRotateTire=800;
		}
		else
		{
			this.speedRotateTire=0;
		}
		
		for(int i=0;i<this.SmokeParticles.Length;i++)
		{
			this.SmokeParticles[i].EnableEmission(yes);
		}
	}
	
	public void ChangeSmokeColor(Color smokecolor)
	{
		for(int i=0;i<this.SmokeParticles.Length;i++)
		{
			var main=this.SmokeParticles[i].main;
			// Each emitter gets a random start colour between the chosen smoke colour and a darker
			// shade made by Utils.DarkFromColor with 0.35.
			main.startColor=Utils.RandomFrom2Color(smokecolor,Utils.DarkFromColor(smokecolor,0.35f));
		}
	}
	
	public void ChangeTire(int tire)
	{
		foreach(Transform wheel in this.carInfo.wheels)
		{
			if(wheel.childCount>0)
			{
				Destroy(wheel.GetChild(0).gameObject);
			}
			GameObject tireModel=Instantiate(Resources.Load("tire/Tire"+tire), wheel) as GameObject;
			
			// Wheels with a positive local X get their tire mirrored by negating its X scale.
			if(wheel.localPosition.x>0)
			{
				tireModel.transform.localScale=new Vector3(tireModel.transform.localScale.x*-1,tireModel.transform.localScale.y,tireModel.transform.localScale.z);
			}
		}
	}
	
	public void SetMainTexture()
	{
		// A saved body texture is looked up under persistentDataPath by the car's ID. Without that
		// file the material keeps its current texture, but it still gets the _Cube texture below.
		string path=Application.persistentDataPath+"/"+this.carInfo.ID+".jpg";
		if(File.Exists(path))
		{
			byte[] pngBytes=File.ReadAllBytes(path);
			Texture2D tempTexture=new Texture2D(1024, 1024, TextureFormat.RGB24, false);
			tempTexture.LoadImage(pngBytes);
			tempTexture.Compress(false);
			tempTexture.Apply();
			this.carInfo.BodyRenderer.materials[this.carInfo.matIndex].mainTexture=tempTexture;
			
			if(Config.DEBUG)
			{
				Debug.Log("Load texture from Disk");
			}
		}
		this.carInfo.BodyRenderer.materials[this.carInfo.matIndex].SetTexture("_Cube",(Texture)Resources.Load("renderer/cuberenderer"+Config.RENDERER));
	}
}
