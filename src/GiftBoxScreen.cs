/*
 * Runs a reward screen where a gift box opens into a randomly picked toy sprite. Start picks the
 * toy, hides it and arms a five-second auto-open, and either a tap or that timer calls
 * giftBoxClick. giftBoxClick appends the toy's sprite name to the shared toy collection XML, then
 * ToyParticle plays the reveal with pooled balloons, sounds, rays and confetti. The static flag
 * ConstantData.isGiftBoxPressed lets the box open only while it is unset. OnDisable saves the XML
 * and hands the pooled balloons back to the pool.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Xml.Linq;
using LannoLin.Controllers;

public class GiftBoxScreen : MonoBehaviour
{

    GameObject ToyObj;
    GameObject ToyParent;
    GameObject ClickHint;

    /// <summary>
    /// Filled by name lookup in OnDisable, because ToyParticle keeps its spawned balloons only in
    /// local variables.
    /// </summary>
    GameObject ballon;
    GameObject ballon_test;


    Transform Leaf;
    public GameObject Ribbon;

    /// <summary>
    /// Created at the end of ToyParticle and destroyed in OnDisable; it stays null if the reveal
    /// never reached that step.
    /// </summary>
    GameObject Confetti;

 
    [Header("GiftSound")]
    public AudioClip TapGift;
    public AudioClip GiftBoxOpen;
    public AudioClip AudianceCheers;
    public AudioClip wow;


    /// <summary>
    /// Fades in the sticker-and-toy background loop and raises the availability flag that OnDisable
    /// clears again.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(ChangeBGMusic("toGift"));
        ConstantData.IsGud_Stic_Gift_Available = true;
    }

    /// <summary>
    /// Auto-opens the box when no tap came. It is started and stopped by its string name, so the
    /// StopCoroutine in giftBoxClick and the restart in OnApplicationPause refer to the same
    /// routine.
    /// </summary>
    IEnumerator GiftOpenAfterFiveSeconds()
    {
        Debug.Log("GiftOpenAfterFiveSeconds");
        yield return new WaitForSeconds(5f);
        this.giftBoxClick(this.transform.Find("GiftBox/gift_box_anim_rect"));
    }

    /// <summary>
    /// Fades the shared background source down to 0.3 over 0.6 s, swaps the clip after 0.5 s, then
    /// fades back to full volume. Does nothing when background music is off.
    /// </summary>
    IEnumerator ChangeBGMusic(string str)
    {
        if (AudioManager.isBGMusicEnabled)
        {
            iTween.AudioTo(BgmusicChange.instance.gameObject, iTween.Hash("audiosource", BgmusicChange.BgSource, "volume", 0.3f, "time", 0.6f, "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(0.5f);

            BgmusicChange.BgSource.clip = gamePlaySound.instance.BGSoundStickerAndToy;
            BgmusicChange.BgSource.loop = true;

            BgmusicChange.BgSource.Play();

            iTween.AudioTo(BgmusicChange.instance.gameObject, iTween.Hash("audiosource", BgmusicChange.BgSource, "volume", 1f, "time", 0.6f, "easetype", iTween.EaseType.linear));
        }
    }

    void OnDisable()
    {
        // The toy added in giftBoxClick only reaches storage here, when the screen is disabled.
        XmlHandler.SaveXML(XmlHandler.xdoc_ToyCollection, "GiftCollection");

        if (this.transform.Find("balloon"))
        {
            ballon = this.transform.Find("balloon").gameObject;
        }

        if (this.transform.Find("balloon-test"))
        {
            ballon_test = this.transform.Find("balloon-test").gameObject;
        }

        if (Confetti != null)
        {
            Destroy(Confetti);
        }

        ConstantData.IsGud_Stic_Gift_Available = false;

        // Despawning and re-parenting to the pool root keeps the pooled balloons alive for reuse
        // after this screen goes away.
        if (ballon != null)
        {
            ParticleSpawner.ParticlePool.Despawn(this.transform.Find("balloon").transform);
            ballon.transform.SetParent(ParticleSpawner.PartiplePoolRoot);
            ballon = null;
        }

        if (ballon_test != null)
        {
            ParticleSpawner.ParticlePool.Despawn(ballon_test.transform);
            ballon_test.transform.SetParent(ParticleSpawner.PartiplePoolRoot);
            ballon_test = null;
        }
    }

    void Start()
    {
        StartCoroutine(LionScriptGamePlay.instance.Idol());

        Leaf = transform.parent.transform.Find("wind_leaf").transform;

        // Random.Range with int arguments excludes the upper bound, so the toy is one of the
        // sprites Toys/1 to Toys/24.
        int num = UnityEngine.Random.Range(1, 25);

        StartCoroutine("GiftOpenAfterFiveSeconds");

        ToyParent = this.transform.Find("GiftBox/Toy_Parent").gameObject;
        ToyParent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 120f, -5f);

        ToyObj = ToyParent.transform.Find("Toy").gameObject;
        ToyObj.GetComponent<Image>().sprite = Resources.Load("Toys/" + num, typeof(Sprite)) as Sprite;
        ToyObj.GetComponent<Image>().SetNativeSize();

        // Zero scale with the animator off keeps the toy hidden until ToyParticle enables its
        // animator.
        ToyObj.GetComponent<Animator>().enabled = false;
        ToyObj.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);

        StartCoroutine(giftBoxHint());
    }

    /// <summary>
    /// Waits one second, then shows a hand hint. It uses the intro trigger while GiftHint is 0,
    /// which is also its value when unset, and the random tap trigger once giftBoxClick has stored
    /// 1. Any other value shows no hint.
    /// </summary>
    IEnumerator giftBoxHint()
    {
        yield return new WaitForSeconds(1f);
        if (PlayerPrefs.GetInt("GiftHint") == 0)
        {
            ClickHint = Instantiate(Resources.Load("UIPrefeb/Mode/hand_click_Parent", typeof(GameObject)) as GameObject);
            
            ClickHint.transform.SetParent(this.transform);
            ClickHint.GetComponent<RectTransform>().localScale = Vector3.one;
            ClickHint.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(35, -180, -5);

            ClickHint.transform.Find("hand_click").GetComponent<Animator>().SetTrigger("HintToTapGift");
        }
        if (PlayerPrefs.GetInt("GiftHint") == 1)
        {
            ClickHint = Instantiate(Resources.Load("UIPrefeb/Mode/hand_click_Parent", typeof(GameObject)) as GameObject);
            ClickHint.transform.SetParent(this.transform);
            ClickHint.GetComponent<RectTransform>().localScale = Vector3.one;
            ClickHint.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(35, -180, -5);
            
            ClickHint.transform.Find("hand_click").GetComponent<Animator>().enabled = true;
            ClickHint.transform.Find("hand_click").GetComponent<Animator>().SetTrigger("TapGiftRandom");
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Does nothing while input is blocked or the box is already marked pressed, so a second tap
    /// cannot add a second toy entry.
    /// </summary>
    void giftBoxClick(Transform GiftBox)
    {
        if (gameInputController.instance.canInput && !ConstantData.isGiftBoxPressed)
        {
            StopCoroutine("GiftOpenAfterFiveSeconds");
            StartCoroutine(PlayClip(TapGift, 0f));
            ConstantData.isGiftBoxPressed = true;
            // Input stays off for 3 s, which covers the roughly 2.4 s of waits in ToyParticle.
            gameInputController.instance.DisableInputForDelay(3.0f);

            PlayerPrefs.SetInt("GiftHint", 1);

            GiftBox.GetComponent<Animator>().SetTrigger("GiftBlast");
           
            iTween.MoveTo(Ribbon, iTween.Hash("y", 8f));

            StartCoroutine(ToyParticle(ToyObj));

            if (ClickHint != null)
            {
                ClickHint.transform.Find("hand_click").GetComponent<Animator>().enabled = false;
                Destroy(ClickHint);
            }

            // Appends an element such as Toy with name 7 under ToyData, named after the loaded
            // sprite.
            XElement ToyElment = XmlHandler.xdoc_ToyCollection.Element("ToyData");
            XElement newToy = new XElement("Toy");
            XAttribute xAttributeData = new XAttribute("name", ToyObj.GetComponent<Image>().sprite.name);

            newToy.Add(xAttributeData);
            ToyElment.Add(newToy);

            CloseAnim.instance.CanNext = true;

            if (transform.parent.Find("GameplayClose/NextButton"))
            {
                // The Next button starts moving 3.5 s after the tap, once input has come back at 3
                // s. iTween calls onNextButtonPositionSet by name when the move ends.
                iTween.MoveTo(transform.parent.Find("GameplayClose/NextButton").gameObject, iTween.Hash("delay", 3.5f, "y", -4f, "speed", 2f, "oncomplete", "onNextButtonPositionSet", "oncompletetarget", this.gameObject));
                if (transform.parent.Find("GameplayClose/NextButton"))
                {
                    transform.parent.Find("GameplayClose/NextButton").gameObject.GetComponent<Animator>().SetTrigger("NextHighlight");

                }
            }
        }
    }

    /// <summary>
    /// Snaps the button's x to -65.5 and keeps the y that the tween reached.
    /// </summary>
    void onNextButtonPositionSet()
    {
        if (transform.parent.Find("GameplayClose/NextButton"))
            transform.parent.Find("GameplayClose/NextButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(-65.5f, transform.parent.Find("GameplayClose/NextButton").GetComponent<RectTransform>().anchoredPosition.y);
    }
    /// <summary>
    /// Timeline after the tap: balloons at 0 s, toy animation and wow at 0.7 s, cheers at 1.1 s,
    /// rays at 1.2 s, and the lion's GiftCollection at 1.9 s. The leaves stop and confetti appears
    /// at 2.4 s.
    /// </summary>
    IEnumerator ToyParticle(GameObject ToyObj)
    {
        StartCoroutine(PlayClip(GiftBoxOpen, 0f));

        Transform Balloon = ParticleSpawner.ParticlePool.Spawn("balloon");
        Balloon.transform.SetParent(transform);
        Balloon.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        Balloon.transform.localScale = new Vector3(1, 1, 1);

        Transform Balloon1 = ParticleSpawner.ParticlePool.Spawn("balloon-test");
        Balloon1.transform.SetParent(transform);
        Balloon1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -400f, 0);
        Balloon1.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.7f);

        ToyObj.GetComponent<Animator>().enabled = true;
        ToyObj.GetComponent<Animator>().SetTrigger("GiftCollect");

        StartCoroutine(PlayClip(wow, 0f));
        yield return new WaitForSeconds(.4f);
        StartCoroutine(PlayClip(AudianceCheers, 0f));
        

        yield return new WaitForSeconds(.1f);

        Transform backRays = ParticleSpawner.ParticlePool.Spawn("gift_back_rays");
        // Parented to the toy so the rays follow its animation.
        backRays.transform.SetParent(ToyObj.transform);
        backRays.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        backRays.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(.7f);

        StartCoroutine(LionScriptGamePlay.instance.GiftCollection());
        yield return new WaitForSeconds(.5f);

        stopEmmit(Leaf);

        Confetti = GameObject.Instantiate(Resources.Load("Particles/UIparticle/confetti")) as GameObject;
        Confetti.transform.SetParent(gameObject.transform);
        Confetti.GetComponent<RectTransform>().localScale = Vector3.one;
        Confetti.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 290f, 0);
    }

    /// <summary>
    /// Stops the emitter on the given object and on each direct child; deeper descendants are not
    /// visited.
    /// </summary>
    void stopEmmit(Transform g)
    {
        ParticleSystem PS = g.GetComponent<ParticleSystem>();
        PS.Stop();
        foreach (Transform child in g)
        {
         PS = child.GetComponent<ParticleSystem>();
            PS.Stop();
        }
    }
   
    /// <summary>
    /// Plays only when button sounds are on; a zero Delay plays in the same frame without yielding.
    /// </summary>
    IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0)
    {
        if (AudioManager.IsBtnSound)
        {
            if (Delay != 0)
            {
                yield return new WaitForSeconds(Delay);
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
        }
    }

    /// <summary>
    /// On resume the auto-open timer starts again, and the pressed-flag check in giftBoxClick keeps
    /// an already opened box from opening twice.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
            StartCoroutine("GiftOpenAfterFiveSeconds");
    }

}
