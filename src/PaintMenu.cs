/*
 * Runs the car paint workshop in the garage. Awake builds one decal button per sprite. BeginPaint
 * points the current car's body material at the painter's canvas, so strokes show live. The left
 * and right arrows move between four tools (paint, decals, effect, repaint), and each switch hands
 * the matching brush mode to TexturePainter. SaveTexture writes the result to a per-car JPG, and
 * ResetTexture restores the car's original texture and deletes that file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PaintMenu : MonoBehaviour
{
    [Header("GENERAL")]
    public TexturePainter myTexturePainter;
    public CamGarage myGarage;
    public GameObject ColorPicker;

    public GameObject flecheLeft;
    public GameObject flecheRight;

    [Header("REALTIME")]
    public CarInfo infoCar;
    public string FilePathTexture;
    public List<RectTransform> allRectDecal;

    [Header("SELECT TOOL")]
    public GameObject toolPaint;

    [Header("SELECT TOOL")]
    public GameObject toolDecal;

    [Header("SELECT TOOL")]
    public GameObject toolRender;

    [Header("SELECT TOOL")]
    public GameObject toolRepaint;


    public Text txtSelectTool;

    public Image BrushColor;
    public Slider BrushSize;
    [Header("TOOL PAINT")]
    public float defautlBrushSize = 0.35f;

    [Header("TOOL REPAINT")]
    public Image RepaintColor;

    public Sprite[] allDecals;
    public Transform ScrollContent;
    public RectTransform ScrollContentSize;
    public GameObject DecalPrefab;
    public RectTransform SelectSprite;
    [Header("TOOL DECAL")]
    public float defautlDecalSize = 0.2f;
    public Slider DecalRotation;
    public Slider DecalSize;

    private int selectTool;

    public void Awake()
    {
        Vector2 size = ScrollContentSize.sizeDelta;
        // The content grows by 100 units for every two decals; ten decals give a height of 500.
        size.y = 100 * allDecals.Length / 2f;
        ScrollContentSize.sizeDelta = size;
        ScrollContentSize.position = Vector3.zero;

        for (int i = 0; i < allDecals.Length; i++)
        {
            GameObject go = Instantiate(DecalPrefab, ScrollContent) as GameObject;
            OneDecal mydecal = go.GetComponent<OneDecal>();
            // The button's ID is its index, and allRectDecal is filled in the same order, so
            // SetCurrentDecal(id) finds both the sprite and its button by that one index.
            mydecal.ID = i;
            mydecal.imgDecal.sprite = allDecals[i];
            allRectDecal.Add(go.GetComponent<RectTransform>());
        }
    }

    public void BeginPaint()
    {
        // Each session starts on the Paint tool.
        selectTool = 0;
        SwitchTool();


        myTexturePainter.gameObject.SetActive(true);
        // Init runs before the canvas texture is read and before the slider values below are
        // pushed to the painter.
        myTexturePainter.Init();
        infoCar = myGarage.allCars[myGarage.currentCar].GetComponent<CarInfo>();
        // One file per car ID under the app's persistent data folder; SaveTexture writes it and
        // ResetTexture deletes it.
        FilePathTexture = Application.persistentDataPath + "/" + infoCar.ID + ".jpg";

        myTexturePainter.baseMaterial.mainTexture = infoCar.BodyRenderer.materials[infoCar.matIndex].mainTexture;
        // The painter draws over the car's current texture as its base, and the car body now shows
        // the painter's canvas instead.
        infoCar.BodyRenderer.materials[infoCar.matIndex].mainTexture = myTexturePainter.canvasTexture;

        BrushSize.value = defautlBrushSize;

        DecalSize.value = defautlDecalSize;
        DecalRotation.value = 0;
        // The sliders' values are pushed to the painter explicitly, so the defaults take effect
        // even when the sliders already held these values.
        OnDecalSizeChanged();
        OnDecalRotationChanged();
        OnBrushSizeChanged();
    }

    public void SaveTexture()
    {
        myTexturePainter.SaveTextureOnHDD(FilePathTexture);
        myTexturePainter.gameObject.SetActive(false);
        myGarage.SelectCustumView(0);
    }

    public void ResetTexture()
    {
        myTexturePainter.ClearBrushes();
        // The base goes back to the car's original texture, not the one that was showing when
        // painting began.
        myTexturePainter.baseMaterial.mainTexture = infoCar.MainTexture.mainTexture;
        if (File.Exists(FilePathTexture))
        {
            File.Delete(FilePathTexture);
        }
        if (Config.DEBUG) Debug.Log("Reset texture");
    }

    public void OnUndo()
    {
        myTexturePainter.UndoLastBrush();
    }

    public void OnClickSelectTool(int sens)
    {
        // The index is kept from 0 to 3; a step past either end is clamped and returns without
        // switching, so at tool 3 a +1 press changes nothing.
        selectTool += sens;
        if(selectTool < 0)
        {
            selectTool = 0;
            return;
        }
        if (selectTool > 3)
        {
            selectTool = 3;
            return;
        }
        SwitchTool();
    }

    private void SwitchTool()
    {
        myGarage.audioClic.Play();
        toolPaint.SetActive(false);
        toolDecal.SetActive(false);
        toolRender.SetActive(false);
        toolRepaint.SetActive(false);
        ColorPicker.SetActive(false);
        // The painter's SaveTexture(false) is called before every tool change.
        myTexturePainter.SaveTexture(false);
        flecheLeft.SetActive(false);
        flecheRight.SetActive(false);
        if (selectTool == 0)
        {
            // Paint, the first tool, shows only the right arrow and Repaint, the last, only the
            // left arrow, so the arrows match the limits in OnClickSelectTool.
            flecheRight.SetActive(true);
            ColorPicker.SetActive(true);
            toolPaint.SetActive(true);
            txtSelectTool.text = "Paint";
            myTexturePainter.SetBrushMode(Painter_BrushMode.PAINT);
        }
        else if (selectTool == 1)
        {
            flecheRight.SetActive(true);
            flecheLeft.SetActive(true);
            toolDecal.SetActive(true);
            txtSelectTool.text = "Decals";
            myTexturePainter.SetBrushMode(Painter_BrushMode.DECAL);
            // Selecting decal 0 is deferred by the SetCursorPos coroutine.
            StartCoroutine("SetCursorPos");
        }
        else if (selectTool == 2)
        {
            flecheRight.SetActive(true);
            flecheLeft.SetActive(true);
            toolRender.SetActive(true);
            txtSelectTool.text = "Effect";
            myTexturePainter.SetBrushMode(Painter_BrushMode.RENDER);
        }
        else if (selectTool == 3)
        {
            flecheLeft.SetActive(true);
            ColorPicker.SetActive(true);
            toolRepaint.SetActive(true);
            txtSelectTool.text = "Repaint";
            myTexturePainter.SetBrushMode(Painter_BrushMode.REPAINT);
        }
    }

    public void SetColorPick(Color c)
    {
        BrushColor.color = c;
        // One picked colour feeds both the Paint and the Repaint swatches as well as the painter.
        RepaintColor.color = c;
        myTexturePainter.SetBrushColor(c);
    }

    public void OnBrushSizeChanged()
    {
        myTexturePainter.SetBrushSize(BrushSize.value);
    }

    public void OnDecalRotationChanged()
    {
        myTexturePainter.SetDecalRotation(DecalRotation.value);
    }

    public void OnDecalSizeChanged()
    {
        myTexturePainter.SetDecalSize(DecalSize.value);
    }

    public void SetCurrentDecal(int id)
    {
        SelectSprite.position = allRectDecal[id].position;
        myTexturePainter.SetDecalSprite(allDecals[id]);
    }

    IEnumerator SetCursorPos()
    {
        // Waits one frame after the decal panel is turned on before moving the highlight to the
        // first decal's position.
        yield return 0;
        SetCurrentDecal(0);
    }

    public void OnCickRenderMaterial(int effect)
    {
        infoCar.BodyRenderer.materials[infoCar.matIndex].SetTexture("_Cube", Resources.Load("renderer/cuberenderer" + effect) as Cubemap);
        // The chosen effect number is saved per car ID under the key "renderer-" plus the ID.
        PlayerPrefs.SetInt("renderer-" + infoCar.ID, effect);
        PlayerPrefs.Save();
    }

}
