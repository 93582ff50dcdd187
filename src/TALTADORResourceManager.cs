/*
 * Builds the pickers for materials, brushes and colors. For each resource group, Start adds a
 * header tab wired so that checking it rebuilds the matching content panel with one toggle per
 * item in that group. The first group of each kind is checked and shown at once. Each rebuild
 * destroys every child of the content panel except its template, clones the template once per item
 * and gives each clone its group and index. RefreshList rebuilds whichever panel matches a
 * resource's runtime type.
 */
using UnityEngine;
using UnityEngine.UI;

public class TALTADORResourceManager : MonoBehaviour
{
  public TALTADORBrushesResources[] m_Brushes;
  public TALTADORColorResource[] m_Colors;
  public TALTADORMaterialResource[] m_Materials;
  public GameObject m_MaterialsHeaderToggleTemplate;
  public GameObject m_ColorsHeaderToggleTemplate;
  public GameObject m_BrushesHeaderToggleTemplate;
  public GameObject m_MaterialsToggleTemplate;
  public GameObject m_ColorsToggleTemplate;
  public GameObject m_BrushesToggleTemplate;
  public GameObject m_MaterialsHeadersPanel;
  public GameObject m_ColorsHeadersPanel;
  public GameObject m_BrushesHeadersPanel;
  public GameObject m_MaterialsContentPanel;
  public GameObject m_ColorsContentPanel;
  public GameObject m_BrushesContentPanel;

  public GameObject m_ShopePreviewTemplate;
  public GameObject m_ShopPanel;

  public GameObject m_InAppPurchasePreviewTemplate;


  /// <summary>
  /// Dispatches on the runtime type, so each handler receives the subclass it casts to. A resource
  /// of none of the three types is ignored.
  /// </summary>
  public void RefreshList(TALTADORResource pRes)
  {
    if (pRes is TALTADORBrushesResources)
    {
      BrushTab_OnCheckedEvent(pRes);
    }
    else if (pRes is TALTADORColorResource)
    {
      ColorsTab_OnCheckedEvent(pRes);
    }
    else if (pRes is TALTADORMaterialResource)
    {
      MaterialTab_OnCheckedEvent(pRes);
    }
  }


	// Use this for initialization
	void Start ()
  {
    generateMaterials();
    generateBrushes();
    generateColors();
	}

  private void generateMaterials()
  {
    int counter = 0;
    foreach(TALTADORMaterialResource res in m_Materials)
    {
      // Templates are cloned and then activated, so the originals can stay inactive in the scene.
      GameObject tab = Instantiate(m_MaterialsHeaderToggleTemplate);
      tab.transform.FindChild("Label").GetComponent<Text>().text = res.m_GroupName;
      tab.SetActive(true);
      // Assigning transform.parent keeps the world scale, so the local scale is reset to 1 right
      // after to fit the panel's layout.
      tab.transform.parent = m_MaterialsHeadersPanel.transform;
      tab.transform.localScale = new Vector3(1f,1f,1f);
      tab.GetComponent<TALTADORTabButton>().m_Resource = res;
      tab.GetComponent<TALTADORTabButton>().OnCheckedEvent += MaterialTab_OnCheckedEvent; //callback changes objects to prefab library

      // Only the first group's tab is turned on and its items built, which gives the panel content
      // before any click.
      if(counter == 0)
      {
        tab.GetComponentInChildren<Toggle>().isOn = true; //first tab is always checked.
        MaterialTab_OnCheckedEvent(tab.GetComponent<TALTADORTabButton>().m_Resource);
      }

      counter++;
    }
  }

  //on checkbox for material tab changed
  private void MaterialTab_OnCheckedEvent(TALTADORResource pRes)
  {
    //remove all shadows. leave only first one (template)
    foreach(Transform t in m_MaterialsContentPanel.transform)
    {
      // The template is itself a child of the panel, so it is skipped by reference. Destroy takes
      // effect at the end of the frame, which keeps this loop over the children intact.
      if(t.gameObject != m_MaterialsToggleTemplate)
      {
        Destroy(t.gameObject);  
      } 
    }

    // pRes must be a material resource; the "as" cast yields null for any other type.
    TALTADORMaterialResource res = pRes as TALTADORMaterialResource;
    int counter = 0;
    
    //add new prefabs from the new library
    foreach(TALTADORMaterialResource.TALTADORMaterial m in res.m_Materials)
    {
      GameObject toggle = Instantiate(m_MaterialsToggleTemplate);
      toggle.SetActive(true);
      toggle.transform.FindChild("Background").GetComponent<Image>().sprite = m.m_ClayMaterialPreview;
      toggle.GetComponentInChildren<TALTADORMaterialToggle>().m_Resource = res;
      // The item's position in res.m_Materials, counted from 0 in the same order as the loop.
      toggle.GetComponentInChildren<TALTADORMaterialToggle>().m_Index = counter;
      counter++; 
      toggle.transform.parent = m_MaterialsContentPanel.transform;
      toggle.transform.localScale = new Vector3(1f,1f,1f);
    }

    //dirty fix for moving to left position
    m_MaterialsContentPanel.transform.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0f;

  }

  //brushes
  private void generateBrushes()
  {
    int counter = 0;
    // Same tab construction as for materials, wired to the brush handler.
    foreach(TALTADORBrushesResources res in m_Brushes)
    {
      GameObject tab = Instantiate(m_BrushesHeaderToggleTemplate);
      tab.transform.FindChild("Label").GetComponent<Text>().text = res.m_GroupName;
      tab.SetActive(true);
      tab.transform.parent = m_BrushesHeadersPanel.transform;
      tab.transform.localScale = new Vector3(1f,1f,1f);
      tab.GetComponent<TALTADORTabButton>().m_Resource = res;
      tab.GetComponent<TALTADORTabButton>().OnCheckedEvent += BrushTab_OnCheckedEvent;

      if(counter == 0)
      {
        tab.GetComponentInChildren<Toggle>().isOn = true; //first tab is always checked.
        BrushTab_OnCheckedEvent(tab.GetComponent<TALTADORTabButton>().m_Resource);
      }

      counter++;
    }
  }

  //brush
  private void BrushTab_OnCheckedEvent(TALTADORResource pRes)
  {
    //remove all shadows. leave only first one (template)
    foreach(Transform t in m_BrushesContentPanel.transform)
    {
      if(t.gameObject != m_BrushesToggleTemplate)
      {
        Destroy(t.gameObject);  
      } 
    }


    TALTADORBrushesResources res = pRes as TALTADORBrushesResources;
    int counter = 0;
    // One toggle per sprite in res.m_Brushes, with the sprite shown as its background.
    foreach(Sprite s in res.m_Brushes)
    {
      GameObject toggle = Instantiate(m_BrushesToggleTemplate);
      toggle.GetComponent<TALTADORBrushToggle>().m_Resource = res;
      // The sprite's position in res.m_Brushes, counted from 0.
      toggle.GetComponent<TALTADORBrushToggle>().m_Index = counter;
      counter++;
      toggle.SetActive(true);
      toggle.transform.FindChild("Background").GetComponent<Image>().sprite = s;
      toggle.transform.parent = m_BrushesContentPanel.transform;
      toggle.transform.localScale = new Vector3(1f,1f,1f);
    }

    //dirty fix for moving to left position
    m_BrushesContentPanel.transform.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0f;
  }


  //colors
  private void generateColors()
  {
    int counter = 0;
    // Same tab construction as for materials, wired to the color handler.
    foreach(TALTADORColorResource res in m_Colors)
    {
      GameObject tab = Instantiate(m_ColorsHeaderToggleTemplate);
      tab.transform.FindChild("Label").GetComponent<Text>().text = res.m_GroupName;
      tab.SetActive(true);
      tab.transform.parent = m_ColorsHeadersPanel.transform;
      tab.transform.localScale = new Vector3(1f,1f,1f);
      tab.GetComponent<TALTADORTabButton>().m_Resource = res;
      tab.GetComponent<TALTADORTabButton>().OnCheckedEvent += ColorsTab_OnCheckedEvent;

      if(counter == 0)
      {
        tab.GetComponentInChildren<Toggle>().isOn = true; //first tab is always checked.
        ColorsTab_OnCheckedEvent(tab.GetComponent<TALTADORTabButton>().m_Resource);
      }

      counter++;
    }
  }

  /// <summary>
  /// Same rebuild as the material handler, except that each toggle shows its color by tinting the
  /// background image.
  /// </summary>
  private void ColorsTab_OnCheckedEvent(TALTADORResource pRes)
  {
    //remove all shadows. leave only first one (template)
    foreach(Transform t in m_ColorsContentPanel.transform)
    {
      if(t.gameObject != m_ColorsToggleTemplate)
      {
        Destroy(t.gameObject);  
      } 
    }


    TALTADORColorResource res = pRes as TALTADORColorResource;

    int counter = 0;
    foreach(Color color in res.m_Colors)
    {
      GameObject toggle = Instantiate(m_ColorsToggleTemplate);
      toggle.SetActive(true);
      toggle.GetComponent<TALTADORColorToggle>().m_Resource = res;
      toggle.GetComponent<TALTADORColorToggle>().m_Index = counter;
      counter++;
      toggle.transform.FindChild("Background").GetComponent<Image>().color = color;
      toggle.transform.parent = m_ColorsContentPanel.transform;
      toggle.transform.localScale = new Vector3(1f,1f,1f);
    }

    //dirty fix for moving to left position
    m_ColorsContentPanel.transform.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0f;
  }

  // Update is called once per frame
  void Update ()
  {
	}
}
