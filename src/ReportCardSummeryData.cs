/*
 * Replays a saved tracing from the persistent Tracing_Data.xml file as an animated red line, pages
 * through every tracing entry in that file, and can delete the entry on screen. Start loads the
 * file and runs DataDrawing, which picks the entry named by the SelectedLetter preference. The two
 * paging buttons run LoadData and LoadPrev, which move the static currentListindex by one and
 * redraw modeList at that index. All three drawing coroutines share the LetterLoading flag and
 * keep both buttons dimmed and disabled until a replay ends, so clicks during a replay do nothing.
 * This screen and the delete popup are pushed on Stack123; Escape, the back button and deletion
 * pop them and respawn the ReportCard prefab.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using System.Linq;
using UnityEngine.UI;
using System;
using System.Text;
using System.IO;
using System.Xml.Schema;
using DG.Tweening;
using System.Collections.Generic;

public class ReportCardSummeryData : MonoBehaviour {

	/// <summary>
	/// Parsed copy of Tracing_Data.xml. LoadData and LoadPrev reload it from disk before choosing a
	/// new xmldata, so DeleteReportEntry removes a node of the document it then saves.
	/// </summary>
	XDocument XDoc;
    public GameObject DeletePopup;
    GameObject FreeHandLine;
    GameObject LetterObject1;
    GameObject LetterObject2;
	GameObject NextButton;
	GameObject PrevButton;
	GameObject NextButtonSign;
	GameObject PrevButtonSign;
	/// <summary>
	/// Name attributes of modeList's elements in the same order, so an index found in NameList is
	/// used directly as an index into modeList.
	/// </summary>
	XAttribute[] NameList;
	XElement[] modeList;
	public GameObject HandObj;
	/// <summary>
	/// Strokes whose index is below this value are parented under LetterSelected, and the rest
	/// under LetterSelected1.
	/// </summary>
	int LineCount;
    /// <summary>
    /// Point buffer reused for every stroke in DataDrawing; LoadData and LoadPrev declare a local
    /// list of the same name instead.
    /// </summary>
    List<Vector3> Line;
	/// <summary>
	/// Character element now on screen; DeleteReportEntry removes exactly this node.
	/// </summary>
	XElement xmldata;
	/// <summary>
	/// Set while a replay runs; any drawing coroutine started meanwhile skips its whole body,
	/// including the button re-enable.
	/// </summary>
	bool LetterLoading = false;
	/// <summary>
	/// Static, so it keeps its value when this screen is destroyed and respawned; DataDrawing
	/// overwrites it only when SelectedLetter is set.
	/// </summary>
	public static int currentListindex=0;
	// Use this for initialization
	void Start () {
		// Popped again by backBitton, by Escape in Update, and twice by DeleteReportEntry together
		// with the popup.
		Stack123.instance.PushData(this.gameObject);
		XDoc = XDocument.Load(Application.persistentDataPath + "/Tracing_Data.xml");
		NextButton = transform.Find("NextButton").gameObject;
		PrevButton = transform.Find("PrevButton").gameObject;
		NextButtonSign = NextButton.transform.Find("Sign").gameObject;
		PrevButtonSign = PrevButton.transform.Find("PrevSign").gameObject;
		StartCoroutine("DataDrawing");
	}
	/// <summary>
	/// Dims and locks both paging buttons, replays the entry for the stored letter stroke by
	/// stroke, then unlocks them after a 0.2 s pause.
	/// </summary>
	IEnumerator DataDrawing () {
		if(!LetterLoading){
			LetterLoading = true;
			NextButton.GetComponent<Button>().interactable = false;
			PrevButton.GetComponent<Button>().interactable = false;
			NextButton.GetComponent<Image>().color = new Color32(255,255,255,175);
			PrevButton.GetComponent<Image>().color = new Color32(255,255,255,175);
			NextButtonSign.GetComponent<Image>().color = new Color32(255,255,255,175);
			PrevButtonSign.GetComponent<Image>().color = new Color32(255,255,255,175);
			// With no stored letter nothing is drawn; the coroutine only waits 0.2 s and
			// re-enables the buttons.
			if(PlayerPrefs.GetString("SelectedLetter")!=string.Empty){
		        LetterObject1 = transform.Find("LetterSelected").gameObject;
		        LetterObject2 = transform.Find("LetterSelected1").gameObject;
		        String Letter = PlayerPrefs.GetString("SelectedLetter");
		        // The last tracing Character with this Name, the one the index below settles on. If
		        // there is none, xmldata is null and the next line throws, so the buttons are never
		        // enabled again.
		        xmldata = XDoc.Element("Resources").Descendants("Character").Where(character => (string)character.Attribute("Name") == Letter && (string)character.Attribute("mode") == "tracing").LastOrDefault();
		        var LineArray = xmldata.Elements("LineID").ToArray();
				modeList = XDoc.Element("Resources").Descendants("Character").Where(character => character.Attribute("mode").Value == "tracing").ToArray();
				NameList = modeList.Attributes("Name").ToArray();
				int key=0;
				// Keeps the last matching position, which agrees with LastOrDefault above: for
				// names A, B, A and letter A the index ends at 2.
				foreach(XAttribute a in NameList){
		        	if(a.Value==Letter){
		        		currentListindex = key;	
		        	} 					
					key++;
				}
		        Line = new List<Vector3>();
				// Prev is shown when a later entry exists and Next when an earlier one does,
				// because OnPrev steps the index up and OnNext steps it down. Example: three
				// entries at index 0 shows Prev (1 < 3) and hides Next.
				if(XDoc.Element("Resources").Nodes().Count()>1){
					if(currentListindex +1 < NameList.Count()){
						PrevButton.SetActive(true);
		        	}else{
		        		PrevButton.SetActive(false);
		        	}
		        	if(currentListindex >= 1){
						NextButton.SetActive(true);
		        	}else{
		        		NextButton.SetActive(false);
		        	}
				}else{
					NextButton.SetActive(false);
		        	PrevButton.SetActive(false);
				}
				
		        int count = 0;
		        for (int i = 0; i < LineArray.Length; i++)
		        {
		            Line.Clear();
					var pointArray = LineArray[i].Elements("Point").ToArray();
					// Every stroke after the first is preceded by a 1.2 s pause; the first starts
					// at once.
					if(i>0){
						yield return new WaitForSeconds(0.7f);
						yield return new WaitForSeconds(0.5f);
					}
		            // Each stroke gets its own object and LineRenderer, so earlier strokes stay
		            // visible while later ones are drawn.
		            FreeHandLine = new GameObject("a", typeof(RectTransform));
					LineRenderer lr = FreeHandLine.AddComponent<LineRenderer>();
					FreeHandLine.GetComponent<LineRenderer>().material = Resources.Load("Patterns/Tracing_Summery", typeof(Material)) as Material;
					lr.SetVertexCount(0);
					lr.SetColors(Color.red,Color.red);
					// Local space, so the stored points are placed relative to the parent letter
					// object.
					lr.useWorldSpace = false;
					lr.textureMode = LineTextureMode.Tile;
					lr.numCapVertices = 8;
					lr.numCornerVertices = 8;
					lr.startWidth = 0.7f;
					lr.endWidth = 0.7f;
					if(count<LineCount){
						FreeHandLine.transform.SetParent(LetterObject1.transform);
					}else{
						FreeHandLine.transform.SetParent(LetterObject2.transform);
					}
		            // One point every 0.05 s: a 40-point stroke takes about 2 s to draw.
		            for (int j = 0; j < pointArray.Length; j++)
		            {
		                float x = (float.Parse(pointArray[j].Attribute("X").Value));
		                float y = (float.Parse(pointArray[j].Attribute("Y").Value));
		                float z = (float.Parse(pointArray[j].Attribute("Z").Value));
		                Vector3 vt = new Vector3(x, y, z);
		                Line.Add(vt);
						// Moving the hand to the last sibling keeps it drawn above the strokes
						// just added, since UI children render in sibling order.
						HandObj.transform.SetAsLastSibling();
						HandObj.transform.position = new Vector3(x,y,0);
						HandObj.SetActive(true);
		                // The whole list is resent on each point, so the line grows by one vertex
		                // per step.
		                FreeHandLine.GetComponent<LineRenderer>().SetVertexCount(Line.Count);
		                FreeHandLine.GetComponent<LineRenderer>().SetPositions(Line.ToArray());
						yield return new WaitForSeconds(0.05f);
		           }
				   // The hand is hidden during the pause between strokes.
				   HandObj.SetActive(false);
		            count++;
		        }
			}
					yield return new WaitForSeconds(0.2f);
					NextButton.GetComponent<Button>().interactable = true;
			PrevButton.GetComponent<Button>().interactable = true;
			NextButton.GetComponent<Image>().color = new Color32(255,255,255,255);
			PrevButton.GetComponent<Image>().color = new Color32(255,255,255,255);
			NextButtonSign.GetComponent<Image>().color = new Color32(255,255,255,255);
			PrevButtonSign.GetComponent<Image>().color = new Color32(255,255,255,255);
		LetterLoading = false;
		}
	}
	IEnumerator StartLetterDraw(Vector3 vt){
		yield return new WaitForSeconds(1);
	}
    /// <summary>
    /// Starts LoadPrev, moving to the entry at the lower index; the click sound plays alongside.
    /// </summary>
    public void OnNext() {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
			StartCoroutine("LoadPrev");
    }
	/// <summary>
	/// Starts LoadData, moving to the entry at the higher index.
	/// </summary>
	public void OnPrev(){
		StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
			StartCoroutine("LoadData");
	}
	/// <summary>
	/// Steps to the next entry in modeList and replays it, using the same dim, draw and unlock
	/// sequence as DataDrawing after a 0.2 s wait and a reload of the data file.
	/// </summary>
	IEnumerator LoadData () {
		if(!LetterLoading){
			NextButton.GetComponent<Button>().interactable = false;
			PrevButton.GetComponent<Button>().interactable = false;
			NextButton.GetComponent<Image>().color = new Color32(255,255,255,175);
			PrevButton.GetComponent<Image>().color = new Color32(255,255,255,175);
			NextButtonSign.GetComponent<Image>().color = new Color32(255,255,255,175);
			PrevButtonSign.GetComponent<Image>().color = new Color32(255,255,255,175);
			LetterLoading = true;
			yield return new WaitForSeconds(0.2f);
			XDoc = XDocument.Load(Application.persistentDataPath + "/Tracing_Data.xml");
			string pathFile = Resources.Load("DataFiles/LetterInfo").ToString();
	        XDocument LetterInfoXml = XDocument.Parse(pathFile);
			modeList = XDoc.Element("Resources").Descendants("Character").Where(character => character.Attribute("mode").Value == "tracing").ToArray();
			NameList = modeList.Attributes("Name").ToArray();
			// Prev is hidden when this step lands on the last entry: with five entries at index 3
			// the index moves to 4 and nothing lies beyond it.
			if(currentListindex == NameList.Length-2){
				PrevButton.SetActive(false);
			}else{
				PrevButton.SetActive(true);
			}
			if(NameList.Length >=1){
				NextButton.SetActive(true);
			}
			// Already at the last entry: nothing is cleared or drawn, and the buttons are only
			// unlocked.
			if(currentListindex<NameList.Length-1){
				// Destroy takes effect at the end of the frame, so the old strokes are gone before
				// the first new point appears.
				foreach (Transform t in LetterObject1.transform) {
					Destroy(t.gameObject);
				}
				foreach (Transform t in LetterObject2.transform) {
					Destroy(t.gameObject);
				}
				currentListindex ++;
				if(currentListindex >= NameList.Length){
					NextButton.SetActive(false);
				}else{
					NextButton.SetActive(true);
				}
				
				// The entry is taken by position alone; SelectedLetter plays no part in paging.
				xmldata = modeList[currentListindex];
		        var LineArray = xmldata.Elements("LineID").ToArray();
		        int count = 0;
		        for (int i = 0; i < LineArray.Length; i++)
		        {
		            List<Vector3> Line = new List<Vector3>();
					Line.Clear();
					var pointArray = LineArray[i].Elements("Point").ToArray();
					if(i>0){
						yield return new WaitForSeconds(0.7f);
						yield return new WaitForSeconds(0.5f);
					}
		            FreeHandLine = new GameObject("a", typeof(RectTransform));
					LineRenderer lr = FreeHandLine.AddComponent<LineRenderer>();
					FreeHandLine.GetComponent<LineRenderer>().material = Resources.Load("Patterns/Tracing_Summery", typeof(Material)) as Material;
					lr.SetVertexCount(0);
					lr.SetColors(Color.red,Color.red);
					lr.useWorldSpace = false;
					lr.textureMode = LineTextureMode.Tile;
					lr.numCapVertices = 8;
					lr.numCornerVertices = 8;
					lr.startWidth = 0.7f;
					lr.endWidth = 0.7f;
					if(count<LineCount){
						FreeHandLine.transform.SetParent(LetterObject1.transform);
					}else{
						FreeHandLine.transform.SetParent(LetterObject2.transform);
					}
		            for (int j = 0; j < pointArray.Length; j++)
		            {
		                float x = (float.Parse(pointArray[j].Attribute("X").Value));
		                float y = (float.Parse(pointArray[j].Attribute("Y").Value));
		                float z = (float.Parse(pointArray[j].Attribute("Z").Value));
		                Vector3 vt = new Vector3(x, y, z);
						HandObj.transform.SetAsLastSibling();
						HandObj.transform.position = new Vector3(x,y,0);
						HandObj.SetActive(true);
		                Line.Add(vt);
						// The wait comes before the renderer update, so the hand reaches each
						// point 0.05 s before the line does, unlike DataDrawing, which extends the
						// line first.
						yield return new WaitForSeconds(0.05f);
		                FreeHandLine.GetComponent<LineRenderer>().SetVertexCount(Line.Count);
		                FreeHandLine.GetComponent<LineRenderer>().SetPositions(Line.ToArray());
		           }
				   HandObj.SetActive(false);
		            count++;
		        }
			}
					yield return new WaitForSeconds(0.2f);
					NextButton.GetComponent<Button>().interactable = true;
			PrevButton.GetComponent<Button>().interactable = true;
			NextButton.GetComponent<Image>().color = new Color32(255,255,255,255);
			PrevButton.GetComponent<Image>().color = new Color32(255,255,255,255);
			NextButtonSign.GetComponent<Image>().color = new Color32(255,255,255,255);
			PrevButtonSign.GetComponent<Image>().color = new Color32(255,255,255,255);
			LetterLoading = false;
		}
	}
	/// <summary>
	/// Mirror of LoadData that steps down one entry; here the file is reloaded before the 0.2 s
	/// wait rather than after it.
	/// </summary>
	IEnumerator LoadPrev () {
		if(!LetterLoading){
			NextButton.GetComponent<Button>().interactable = false;
			PrevButton.GetComponent<Button>().interactable = false;
			NextButton.GetComponent<Image>().color = new Color32(255,255,255,175);
			PrevButton.GetComponent<Image>().color = new Color32(255,255,255,175);
			NextButtonSign.GetComponent<Image>().color = new Color32(255,255,255,175);
			PrevButtonSign.GetComponent<Image>().color = new Color32(255,255,255,175);
			LetterLoading = true;
			XDoc = XDocument.Load(Application.persistentDataPath + "/Tracing_Data.xml");
			string pathFile = Resources.Load("DataFiles/LetterInfo").ToString();
	        XDocument LetterInfoXml = XDocument.Parse(pathFile);
			yield return new WaitForSeconds(0.2f);
			modeList = XDoc.Element("Resources").Descendants("Character").Where(character => (string)character.Attribute("mode") == "tracing").ToArray();
			NameList = modeList.Attributes("Name").ToArray();
			// Next is hidden when this step lands on index 0: from index 1 the index moves to 0,
			// and no earlier entry exists.
			if(currentListindex <= 1){
				NextButton.SetActive(false);
			}else{
				NextButton.SetActive(true);
			}
			if(NameList.Length >=1){
				PrevButton.SetActive(true);
			}
			// At index 0 nothing is cleared or drawn, and the buttons are only unlocked.
			if(currentListindex>0){
				foreach (Transform t in LetterObject1.transform) {
					Destroy(t.gameObject);
				}
				foreach (Transform t in LetterObject2.transform) {
					Destroy(t.gameObject);
				}
				currentListindex --;
				// The index is decremented before the lookup, so the value used is always within 0
				// to the old index minus 1.
				xmldata = modeList[currentListindex];
			    var LineArray = xmldata.Elements("LineID").ToArray();
				int count = 0;
			    for (int i = 0; i < LineArray.Length; i++)
			    {
			        List<Vector3> Line = new List<Vector3>();
			        Line.Clear();
					var pointArray = LineArray[i].Elements("Point").ToArray();
					if(i>0){
						yield return new WaitForSeconds(0.7f);
						yield return new WaitForSeconds(0.5f);
					}
					FreeHandLine = new GameObject("a", typeof(RectTransform));
					LineRenderer lr = FreeHandLine.AddComponent<LineRenderer>();
					FreeHandLine.GetComponent<LineRenderer>().material = Resources.Load("Patterns/Tracing_Summery", typeof(Material)) as Material;
					lr.SetVertexCount(0);
					lr.SetColors(Color.red,Color.red);
					lr.useWorldSpace = false;
					lr.textureMode = LineTextureMode.Tile;
					lr.numCapVertices = 8;
					lr.numCornerVertices = 8;
					lr.startWidth = 0.7f;
					lr.endWidth = 0.7f;
					if(count<LineCount){
						FreeHandLine.transform.SetParent(LetterObject1.transform);
					}else{
						FreeHandLine.transform.SetParent(LetterObject2.transform);
					}
			        for (int j = 0; j < pointArray.Length; j++)
			        {
			            float x = (float.Parse(pointArray[j].Attribute("X").Value));
			            float y = (float.Parse(pointArray[j].Attribute("Y").Value));
			            float z = (float.Parse(pointArray[j].Attribute("Z").Value));
			            Vector3 vt = new Vector3(x, y, z);
						HandObj.transform.SetAsLastSibling();
						HandObj.SetActive(true);
						HandObj.transform.position = new Vector3(x,y,0);
			            Line.Add(vt);
						yield return new WaitForSeconds(0.05f);
			            FreeHandLine.GetComponent<LineRenderer>().SetVertexCount(Line.Count);
			            FreeHandLine.GetComponent<LineRenderer>().SetPositions(Line.ToArray());
			        }
					HandObj.SetActive(false);
			        count++;
			    }
			}
					yield return new WaitForSeconds(0.2f);
					NextButton.GetComponent<Button>().interactable = true;
			PrevButton.GetComponent<Button>().interactable = true;
			NextButton.GetComponent<Image>().color = new Color32(255,255,255,255);
			PrevButton.GetComponent<Image>().color = new Color32(255,255,255,255);
			NextButtonSign.GetComponent<Image>().color = new Color32(255,255,255,255);
			PrevButtonSign.GetComponent<Image>().color = new Color32(255,255,255,255);
			LetterLoading = false;
		}
	}
    /// <summary>
    /// Ignored while gameInputController blocks input. Destroy inside ReportCardInstantiate is
    /// deferred, so PopData still runs in this frame.
    /// </summary>
    public void backBitton()
    {
        if (gameInputController.instance.canInput){
			ReportCardInstantiate();
			Stack123.instance.PopData();
		}
    }

    /// <summary>
    /// Escape acts on whichever of this screen and its delete popup is on top of Stack123, then
    /// pops one entry.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameInputController.instance.canInput){
				// From the summary itself, Escape returns to the report card and blocks input for
				// 0.5 s.
				if (Stack123.Peek().name.Equals("ReportCardSummary"))
				{
					ReportCardInstantiate();
					gameInputController.instance.DisableInputForDelay(0.5f);
				}
				// From the delete popup, Escape closes it like DontDeleteEntry, showing the
				// letters again and restoring the hand's 64 scale.
				if (Stack123.Peek().name.Equals("QuitPopUP"))
				{
					DeletePopup.SetActive(false);
					transform.Find("LetterSelected").gameObject.SetActive(true);
					transform.Find("LetterSelected1").gameObject.SetActive(true);
					HandObj.transform.localScale = new Vector3(64,64,64);
				}
			// One pop for either branch, and also when the top entry matches neither name.
			Stack123.instance.PopData();
			}
        }
    }

    /// <summary>
    /// Spawns the ReportCard prefab at the anchored origin and destroys this screen; callers pop
    /// Stack123 themselves.
    /// </summary>
    void ReportCardInstantiate()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        GameObject reportCard = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "ReportCard", true);
        reportCard.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Opens the delete popup and pushes it on Stack123. The hand is hidden by zero scale rather
    /// than SetActive, because a running replay keeps calling SetActive(true) on it; every path
    /// that closes the popup restores scale 64.
    /// </summary>
    public void OnDelete()
    {
        gameInputController.instance.DisableInputForDelay(0.5f);
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
		DeletePopup.SetActive(true);
        Stack123.instance.PushData(DeletePopup.gameObject);
		HandObj.transform.localScale = new Vector3(0,0,0);
        transform.Find("LetterSelected").gameObject.SetActive(false);
        transform.Find("LetterSelected1").gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the shown entry from XDoc and overwrites the file with the whole document as UTF-8.
    /// XDocument.ToString leaves out the XML declaration, so the saved file has none. The two pops
    /// remove the popup pushed in OnDelete and this screen pushed in Start.
    /// </summary>
    public void DeleteReportEntry()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        xmldata.Remove();
        byte[] bytes = Encoding.UTF8.GetBytes(XDoc.ToString());
        File.WriteAllBytes(Application.persistentDataPath + "/Tracing_Data.xml", bytes);
		HandObj.transform.localScale = new Vector3(64,64,64);
        BackToReportCard();
        Stack123.instance.PopData();
		Stack123.instance.PopData();
        gameInputController.instance.DisableInputForDelay(0.5f);
    }

    void BackToReportCard()
    {
        ReportCardInstantiate();
    }

    /// <summary>
    /// Cancels deletion: pops the popup, hides it, shows both letter objects again and restores the
    /// hand's scale.
    /// </summary>
    public void DontDeleteEntry()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        Stack123.instance.PopData();
        DeletePopup.SetActive(false);
        transform.Find("LetterSelected").gameObject.SetActive(true);
        transform.Find("LetterSelected1").gameObject.SetActive(true);
		HandObj.transform.localScale = new Vector3(64,64,64);
    }
}
