/*
 * Runs the end-of-round photo sequence. A ready click fades out the menu and fades in a white
 * panel with a shutter sound. Once the white panel is opaque, the listed objects are hidden and
 * the photo camera is enabled. A coroutine then copies the camera's render texture into the
 * results image, restores the scene, switches the base to wood and fades the white panel out.
 * Going back to the menu fades the curtain and results away and restores the default materials.
 */
using System.Collections;

using System.Collections.Generic;

using System;

using System.IO;

using UnityEngine.UI;
using UnityEngine;

public class TALTADORWinningScreen : MonoBehaviour
{
    /// <summary>
    /// Set by OnReadyClicked and cleared only when the white panel finishes fading out after the
    /// photo. Being static, it is shared across all instances.
    /// </summary>
    public static bool IsInTransite = false;

    public float m_Duration = 1;
    public float m_ShutterSpeed = 1;

    /// <summary>
    /// Hidden while the photo camera renders, then re-enabled once the pixels have been read.
    /// </summary>
    public GameObject[] m_ObjectsToDisable;

    public Image m_PhotoImageHolder;

    public GameObject m_CurtainObject;
    public TALTADORFade m_FadeWhitePanel;

    public RenderTexture m_PhotoTexture;
    public Camera m_PhotoCamera;

    public GameObject m_BaseObject;
    public Material m_WoodBaseMat;
    public Material m_DefaultBaseMat;
    public Material m_DefaultClayMat;

    public TALTADORPaintVertices m_Deformer;

    public GameObject m_ResultsPanel;

    public GameObject m_MenuPanel;

    public TALTADORFade m_Camera;
    public Vector3 m_CameraNewPosition;

    public TALTADORSounds m_Sound;

    public TALTADORMenu m_Menu;

    public static event Action<string> OnShareFile;

    public void OnReadyClicked()
    {
        if(m_Menu.m_IsOnMainMenu) return;

        IsInTransite = true;

        m_MenuPanel.GetComponent<TALTADORFade>().Fade(0, 1.5f);
        m_MenuPanel.GetComponent<TALTADORFade>().OnComplete = () =>
        {
            m_MenuPanel.SetActive(false);
        };

        m_FadeWhitePanel.gameObject.SetActive(true);
        m_FadeWhitePanel.Fade(1, m_ShutterSpeed);
        m_Sound.PlayShutterSound();

        // The photo step waits until the white panel is fully opaque, so hiding objects and
        // switching cameras happens behind it.
        m_FadeWhitePanel.OnComplete = ()=>
        {
            foreach (GameObject gb in m_ObjectsToDisable) gb.SetActive(false);
            m_PhotoCamera.gameObject.SetActive(true);
            // Started by name, so this string must match the coroutine method's name.
            StartCoroutine("waitToTakePhoto");
        };
    }

    private NativeShare m_Share;
    private Sprite m_Photo;
    private void Start()
    {
        // The share component is only created here, so ShareCurrentImage depends on Start having
        // run.
        m_Share = gameObject.AddComponent<NativeShare>();
    }

    private void Update()
    {

    }

    IEnumerator waitToTakePhoto()
    {
        // Waiting for the end of the frame lets the photo camera finish rendering into the texture
        // before it is read.
        yield return new WaitForEndOfFrame();

        //activate render texture from photo camera
        RenderTexture.active = m_PhotoTexture;
        // The copy matches the render texture's size, for example 512 by 512 gives a 512 by 512
        // RGB24 texture with no mipmaps and no alpha.
        Texture2D tex = new Texture2D(m_PhotoTexture.width, m_PhotoTexture.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, m_PhotoTexture.width, m_PhotoTexture.height), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        //render
        // The last round's photo is released before this one takes its place.
        if(m_Photo != null)
        {
            Destroy(m_Photo.texture);
            Destroy(m_Photo);
        }
        // A pivot of Vector2.zero places the sprite's origin at its bottom-left corner.
        Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        m_PhotoImageHolder.sprite = m_Photo = sp;

        //activate ui results
        m_PhotoCamera.gameObject.SetActive(false);

        m_ResultsPanel.SetActive(true);
        m_ResultsPanel.GetComponent<TALTADORFade>().Fade(1, m_Duration);

        m_CurtainObject.SetActive(true);
        m_CurtainObject.GetComponent<TALTADORFade>().Fade(1, m_Duration);

        m_BaseObject.GetComponent<MeshRenderer>().sharedMaterial = m_WoodBaseMat;

        foreach (GameObject gb in m_ObjectsToDisable) gb.SetActive(true);

        // Assigning OnComplete again replaces the callback that started this coroutine.
        m_FadeWhitePanel.Fade(0, m_ShutterSpeed);
        m_FadeWhitePanel.OnComplete = () =>
        {
            m_FadeWhitePanel.gameObject.SetActive(false);
            IsInTransite = false;
        };
    }

    public void OnBackToMenu()
    {
        // The curtain is reactivated first so its fade can run even if it was hidden.
        if(!m_CurtainObject.gameObject.activeSelf) m_CurtainObject.gameObject.SetActive(true);

        m_CurtainObject.GetComponent<TALTADORFade>().Fade(0, m_ShutterSpeed);
        m_CurtainObject.GetComponent<TALTADORFade>().OnComplete = () =>
        {
            m_CurtainObject.SetActive(false);
            // The default materials are restored only after the curtain has faded out.
            m_Deformer.SetMaterial(m_DefaultClayMat);
            m_BaseObject.GetComponent<MeshRenderer>().sharedMaterial = m_DefaultBaseMat;
        };

        m_ResultsPanel.GetComponent<TALTADORFade>().Fade(0, 1).OnComplete = () =>
        {
            m_ResultsPanel.SetActive(false);
        };
    }

    public void ShareCurrentImage()
    {
        if(!Application.isEditor) 
        {
            TALTADORAnalytics.LogShareImage();

            //create an encode savetofile curren texture, then share the image...

            Texture2D sharedText = m_PhotoImageHolder.sprite.texture;
            string path = Path.Combine(Application.persistentDataPath, "temp.png");
            // Every share overwrites the same temp.png in the persistent data folder.
            File.WriteAllBytes(path, sharedText.EncodeToPNG());

            m_Share.Share("Clay Craft", path,string.Empty, "Clay Craft");
        }
    }

    /// <summary>
    /// After the frame ends, unloads unused assets and forces a collection, then raises OnShareFile
    /// only if it has subscribers.
    /// </summary>
    IEnumerator waitToShare(string fileName)
    {
        yield return new WaitForEndOfFrame();

        Resources.UnloadUnusedAssets();
        GC.Collect();

        if( OnShareFile != null)
            OnShareFile(fileName);
    }
}
