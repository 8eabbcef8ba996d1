/*
 * Drives a Spine-animated lion and its UI shadow. Public coroutines, started by other code, clear
 * track 0, start one non-looping animation, set the mode string AnimationState and reset counters.
 * The Complete handler registered in Start then picks the next animation from that mode, from the
 * text of state.ToString() and from counters such as idelcount, dancepos and sketingcount, so most
 * sequences continue without further calls. Sounds go through PlayClip, which only plays when
 * AudioManager.IsBtnSound is true. Start must run before any completion can chain, because it
 * fetches the skeleton and subscribes the handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using LannoLin;
using LannoLin.Controllers;

public class LionScriptGamePlay : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this only while it is still null, so the first lion to wake keeps the
    /// reference and later copies leave it unchanged.
    /// </summary>
    public static LionScriptGamePlay instance;
    public SkeletonAnimation LionSkeletonAnimation;
      /// <summary>
      /// Counts animation completions in "Normal" mode (limit 4) and "sticker" mode (limit 2)
      /// before the idle cycle moves on to Idle_EB; several coroutines reset it to 0 to restart
      /// that cycle.
      /// </summary>
      private int idelcount;
    
    
    /// <summary>
    /// Selects the branch of LionAnimationsCompleteCallbacks: "Normal", "complete", "TouchComplete"
    /// or "sticker"; any other value makes completions chain nothing.
    /// </summary>
    public string AnimationState = "Normal";
    /// <summary>
    /// Set false when CountingSound starts a reaction and true again when Clapping or Dance_Step
    /// completes in "Normal" mode, so other code can read whether the last reaction finished.
    /// </summary>
    public bool countAnimationComplete = true;
    /// <summary>
    /// In "complete" mode, 0 selects the idle loop after Happy_Jumping and 1 selects the whistle
    /// and dance chain.
    /// </summary>
    private int LetterCompletionIdle; 
    /// <summary>
    /// Counts idle completions in the "complete" mode idle loop; at 2 the next Idle completion
    /// switches to Idle_EB.
    /// </summary>
    private int IdleComplete;
    private int tracingcount;
    /// <summary>
    /// Counts Dance_Pose and Dance_Loop completions; once it reaches 2 the next one switches to
    /// Dance_Loop_EB.
    /// </summary>
    private int dancepos;
    
    /// <summary>
    /// Cycles 0, 1, 2, 0 across TrasactionScreen calls, choosing running, fan on head, then
    /// skateboard.
    /// </summary>
    private int transactionAnimationCount;
    /// <summary>
    /// Counts Skateboard_2 plays so the skate sequence ends with Skateboard_3 after two repeats.
    /// </summary>
    private int sketingcount;
    /// <summary>
    /// Its parity alternates the reaction in CountingSound; the completion coroutines reset it to 0
    /// so the next count starts on the even branch.
    /// </summary>
    public int animationCount;
    /// <summary>
    /// Must carry an Animator, a RectTransform and an Image, since the coroutines below toggle,
    /// move, scale and tint it.
    /// </summary>
    public GameObject  LionShadow;
    /// <summary>
    /// Read when Idle_EB completes: true returns to plain Idle (after a half-second pause in
    /// "Normal" mode) instead of going on to Idle_New.
    /// </summary>
    public bool userIntract;
    
    //Lion Audios
    [Header("LionSound")]
    public AudioClip JumpLion;

    public AudioClip SaysNo, LionClap, Whisteling, SkateBoardSound, Skidding, LionRun1, LionRun2,FanInOutSound,VoiceWhileHelicopter, FanSound;
      
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    
    /// <summary>
    /// Restarts the idle cycle immediately in "Normal" mode with idelcount at 0.
    /// </summary>
    public IEnumerator IdolOnBack()
    {
        idelcount = 0;
        AnimationState = "Normal";
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Plays Dance_Reverse, then switches to Idle after 0.5 s; "Normal" mode has no branch for
    /// Dance_Reverse, so nothing else is chained during the wait.
    /// </summary>
    public IEnumerator Idol()
    {
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Reverse", false);
        AnimationState = "Normal";
        yield return new WaitForSeconds(0.5f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
        idelcount = 0;


    }
    /// <summary>
    /// Started when Idle_EB completes while userIntract is true; the skeleton stays on its finished
    /// pose for 0.5 s before Idle restarts.
    /// </summary>
    public IEnumerator Idol1() 
    {
        idelcount = 0;
        AnimationState = "Normal";
        yield return new WaitForSeconds(0.5f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);

    }

    public IEnumerator GiftIdol() 
    {
        AnimationState = "Normal";
        yield return new WaitForSeconds(0f);
        idelcount = 0;
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
       
    }

     /// <summary>
     /// Reacts only when the current animation text contains "Idle", which also matches Idle_EB and
     /// Idle_New, so calls made during a clap or dance step are ignored. Example: animationCount 0
     /// with LetterChar "5" plays Dance_Step and sets the count to 1; the next call with "6" takes
     /// the odd branch and, "6" not being listed, plays Dance_Step again.
     /// </summary>
     public void CountingSound( int count , string LetterChar  ) 
    {
        if (LionSkeletonAnimation.state.ToString().Contains("Idle")) { 
            countAnimationComplete = false;
            if (animationCount % 2 == 0)
            {
                animationCount++;
                LionSkeletonAnimation.state.ClearTracks();
                // Exact string match: the listed values swap which of Dance_Step and Clapping the
                // even branch plays, so "03" or " 3" counts as unlisted.
                if (LetterChar == "3" || LetterChar == "5" || LetterChar == "7" || LetterChar == "9" || LetterChar == "12" || LetterChar == "14" || LetterChar == "16" || LetterChar == "18" || LetterChar == "20")
                {

                    LionSkeletonAnimation.state.SetAnimation(0, "Dance_Step", false);
                }
                else
                {
                    LionSkeletonAnimation.state.SetAnimation(0, "Clapping", false);
                    StartCoroutine(PlayClip(LionClap,0));
                }
               
            }
            else
            {
                // Mirror of the even branch: listed values clap here and unlisted ones dance.
                animationCount++;
                LionSkeletonAnimation.state.ClearTracks();

                if (LetterChar == "3" || LetterChar == "5" || LetterChar == "7" || LetterChar == "9" || LetterChar == "12" || LetterChar == "14" || LetterChar == "16" || LetterChar == "18" || LetterChar == "20")
                {
                    LionSkeletonAnimation.state.SetAnimation(0, "Clapping", false);
                    StartCoroutine(PlayClip(LionClap, 0));
                }
                else
                {
                    LionSkeletonAnimation.state.SetAnimation(0, "Dance_Step", false);
                }
            }
        }
    }
   

   /// <summary>
   /// Switches to "sticker" mode, so when Showing_Alphabets completes, the sticker branch starts
   /// Idle and its shorter idle cycle.
   /// </summary>
   public IEnumerator StickerScreen()
    {
         
          yield return new WaitForSeconds(0f);
          LionSkeletonAnimation.state.ClearTracks();
          LionSkeletonAnimation.state.SetAnimation(0, "Showing_Alphabets", false);
          AnimationState = "sticker";
          idelcount = 0;


    }
    /// <summary>
    /// Does not clear tracks and only sets Idle after one second, so whatever is playing keeps
    /// running until then.
    /// </summary>
    public IEnumerator EnterAnimation()
    {
        AnimationState = "Normal";
        idelcount = 0;
        yield return new WaitForSeconds(1);
        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);


    }
    /// <summary>
    /// In "Normal" mode, the completion of Showing_Alphabets is turned into Idle by the first check
    /// in the handler.
    /// </summary>
    public IEnumerator ShowingAlphabests()
    {
        AnimationState = "Normal";
        idelcount = 0;
        yield return new WaitForSeconds(0);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Showing_Alphabets", false);


    }
    /// <summary>
    /// Enters "complete" mode with dancepos 0; the dance chain continues only when
    /// LetterCompletionIdle is 1, while with 0 the Dance_Pose completion just raises IdleComplete.
    /// </summary>
    public IEnumerator GoodJobAnimation()
    {
        AnimationState = "complete";
        dancepos = 0;
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Pose", false);

    }
    /// <summary>
    /// Leaves AnimationState as it is; in "Normal" mode the whistle's completion starts Dance_Pose
    /// and switches to "complete".
    /// </summary>
    public IEnumerator GiftCollection()
    {
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Blowing_Whistle", false);
        // The whistle sound waits 0.45 s into the animation.
        StartCoroutine(PlayClip(Whisteling, 0.45f));

    }
    /// <summary>
    /// Only "Normal" mode handles Saying_No completion, returning to Idle with idelcount 0; in
    /// other modes the lion stays on the last frame.
    /// </summary>
    public IEnumerator WrongClick()
    {
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Saying_No", false);
        StartCoroutine(PlayClip(SaysNo));
    }
   /// <summary>
   /// "complete" mode with LetterCompletionIdle 0: Happy_Jumping completes into Idle, which repeats
   /// twice via IdleComplete, then plays Idle_EB, after which Idle restarts and the loop repeats.
   /// </summary>
   public IEnumerator HappyJumping()
    {
       
        AnimationState = "complete";
        LetterCompletionIdle = 0;
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Happy_Jumping", false);
        StartCoroutine(PlayClip(JumpLion));
        // Re-enables the shadow Animator, which the transaction coroutines disable, before firing
        // its "bganim" trigger.
        LionShadow.GetComponent<Animator>().enabled = true;
        LionShadow.GetComponent<Animator>().SetTrigger("bganim");
    }



   /// <summary>
   /// "TouchComplete" mode makes the Happy_Jumping completion switch to "complete" with
   /// LetterCompletionIdle 1 and go straight into the dance chain.
   /// </summary>
   public IEnumerator TouchHappyJumping()
    {
        AnimationState = "TouchComplete";
       
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Happy_Jumping", false);
        StartCoroutine(PlayClip(JumpLion));
        LionShadow.GetComponent<Animator>().enabled = true;
        LionShadow.GetComponent<Animator>().SetTrigger("bganim");
    }

    /// <summary>
    /// Sets LetterCompletionIdle to 1 and dancepos to 0 before the whistle, so its completion leads
    /// to Dance_Pose, two Dance_Loop plays and then the looping Dance_Loop_EB.
    /// </summary>
    public IEnumerator OnCompleteAnimationTouchNumber()
    {
        LetterCompletionIdle = 1;
        animationCount = 0;
        dancepos = 0;
        AnimationState = "complete";
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Reverse", false);
        // Dance_Reverse gets 0.5 s before the whistle replaces it; "complete" mode has no branch
        // for Dance_Reverse, so its completion would not chain anything.
        yield return new WaitForSeconds(0.5f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Blowing_Whistle", false);
        StartCoroutine(PlayClip(Whisteling,0.3f));
    }

    /// <summary>
    /// Same as OnCompleteAnimationTouchNumber without the Dance_Reverse lead-in.
    /// </summary>
    public IEnumerator OnCompleteAnimation()
    {
        LetterCompletionIdle = 1;
        animationCount = 0;
        dancepos = 0;
        AnimationState = "complete";
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Blowing_Whistle", false);
        StartCoroutine(PlayClip(Whisteling, 0.3f));
    }

    public IEnumerator CountCompletion()
    {
        yield return new WaitForSeconds(0f);
        StartCoroutine(OnCompleteAnimation());
    }


    /// <summary>
    /// The Clapping completion depends on mode: in "sticker" it starts the dance in "complete"
    /// mode, in "Normal" it returns to Idle and sets countAnimationComplete.
    /// </summary>
    public IEnumerator StickeCollect()
    {
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Clapping", false);
        StartCoroutine(PlayClip(LionClap));
    }

    /// <summary>
    /// Alternates on each call: tracingcount 0 claps, 1 dance-steps, 2 claps again; the counter is
    /// raised after either branch.
    /// </summary>
    public IEnumerator Tracing()
    {
        if (tracingcount % 2 == 0)
        {
            yield return new WaitForSeconds(0f);
            LionSkeletonAnimation.state.ClearTracks();
            LionSkeletonAnimation.state.SetAnimation(0, "Clapping", false);
            StartCoroutine(PlayClip(LionClap));
        }
        else
        {
            yield return new WaitForSeconds(0f);
            LionSkeletonAnimation.state.ClearTracks();
            LionSkeletonAnimation.state.SetAnimation(0, "Dance_Step", false);
        }
        tracingcount++;
    }


    

    //Transaction
    public IEnumerator TrasactionScreen()
    {
        // "complete" mode is set first, so the follow-up steps of the fan and skateboard
        // animations are chained by the handler while this coroutine only times the shadow and the
        // return to "Normal".
        AnimationState = "complete";
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Reverse", false);
      yield return new WaitForSeconds(0.5f);
        // Fan branch: the handler chains Fan_On_Head_Step_1 to Step_2 to Step_3. The shadow is
        // hidden from 0.55 s to 2.75 s, and "Normal" mode returns after 3.55 s in total.
        if (transactionAnimationCount == 1)
        {
          
            transactionAnimationCount++;
            LionSkeletonAnimation.state.ClearTracks();
            LionSkeletonAnimation.state.SetAnimation(0, "Fan_On_Head_Step_1", false);
            StartCoroutine(PlayClip(FanInOutSound));
            StartCoroutine(PlayClip(FanSound));
            yield return new WaitForSeconds(0.55f);
            LionShadow.SetActive(false);
            yield return new WaitForSeconds(2.2f);
            LionShadow.SetActive(true);
             yield return new WaitForSeconds(0.8f);
            AnimationState = "Normal";
            // Transform.Find with a plain name searches only the parent's direct children, so a
            // sibling named CountLearning suppresses Showing_Alphabets, while idelcount is reset
            // either way.
            if (!(transform.parent.Find("CountLearning")))
            {
               
                StartCoroutine( ShowingAlphabests());
            }
            idelcount = 0;


        }
        else if (transactionAnimationCount == 0)
        {
            
            // Running branch: footstep sounds at 0.1, 0.6 and 1.1 s, the skid sound at 1.6 s and
            // the smoke particle at 1.58 s, with the shadow coroutine running in parallel; the 3.5
            // s wait covers its 2.6 s.
            transactionAnimationCount++;
            LionSkeletonAnimation.state.ClearTracks();
            LionSkeletonAnimation.state.SetAnimation(0, "Running_Animation", false);
            StartCoroutine(PlayClip(LionRun1, 0.1f));
            StartCoroutine(PlayClip(LionRun2, 0.6f));
            StartCoroutine(PlayClip(LionRun1, 1.1f));
            StartCoroutine(PlayClip(Skidding, 1.6f));
            Invoke("SkidParticle", 1.58f);
            // Started by name, so renaming changeshadowscale breaks this call without a compile
            // error; the same applies to Invoke with SkidParticle above.
            StartCoroutine("changeshadowscale");
            yield return new WaitForSeconds(3.5f);
            AnimationState = "Normal";
           if (!(transform.parent.Find("CountLearning")))
            {
                StartCoroutine(  ShowingAlphabests());
               
            }
            idelcount = 0;

        }
        else if (transactionAnimationCount == 2)
        {
            transactionAnimationCount++;

            LionSkeletonAnimation.state.ClearTracks();
            LionSkeletonAnimation.state.SetAnimation(0, "Skateboard_1", false);
            // The counter ends at 0 after this branch, so the next call runs the running branch
            // again.
            transactionAnimationCount = 0;
            // The shadow Animator is disabled so the tween and direct position changes below are
            // not overwritten by it.
            LionShadow.GetComponent<Animator>().enabled = false;
            yield return new WaitForSeconds(0.4f);
            iTween.ScaleTo(LionShadow, iTween.Hash("x", 0.045f, "speed", 0.01f, "islocal", true));
            LionShadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, -0.57f);
            yield return new WaitForSeconds(1.8f);
            // Restores the shadow to scale 0.035 and x -49.72, the same rest values
            // changeshadowscale uses.
            LionShadow.GetComponent<RectTransform>().localScale = new Vector2(0.035f, 0.035f);
            LionShadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-49.72f, 0);
            yield return new WaitForSeconds(1.1f);
            AnimationState = "Normal";
            if (!(transform.parent.Find("CountLearning")))
            {
               
                StartCoroutine(ShowingAlphabests());
             
            }
            idelcount = 0;

           


        }




    }
    /// <summary>
    /// Disables the shadow Animator, waits 0.4 s, then tweens the x scale to 0.045 at iTween speed
    /// 0.01, shifts the shadow and fades it to alpha 0.7. After 2.2 s it snaps back to scale 0.035,
    /// x -49.72 and full alpha.
    /// </summary>
    IEnumerator changeshadowscale()
    {
        LionShadow.GetComponent<Animator>().enabled = false;
        yield return new WaitForSeconds(0.4f);
        iTween.ScaleTo(LionShadow, iTween.Hash("x", 0.045f, "speed", 0.01f, "islocal", true));
        LionShadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-48.3f, 0);
        LionShadow.GetComponent<Image>().color = new Color(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(2.2f);
        LionShadow.GetComponent<RectTransform>().localScale = new Vector2(0.035f, 0.035f);
        LionShadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-49.72f, 0);
        LionShadow.GetComponent<Image>().color = new Color(1, 1, 1, 1);

    }
    /// <summary>
    /// Takes a "sket_smoke" instance from the shared particle pool, parents it under the lion and
    /// places it at a fixed local position with unit scale.
    /// </summary>
    void SkidParticle()
    {
        Transform newEff = ParticleSpawner.ParticlePool.Spawn("sket_smoke");
        newEff.SetParent(transform);
        newEff.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-49.4f, 0.3f, -1f);
        newEff.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// The SkeletonAnimation on this GameObject replaces any value assigned in the Inspector before
    /// the completion handler is attached; coroutines started before Start use the Inspector value.
    /// </summary>
    void Start()
    {
        idelcount = 0;
        LionSkeletonAnimation = transform.GetComponent<SkeletonAnimation>();
        LionSkeletonAnimation.state.Complete += LionAnimationsCompleteCallbacks;
    }

    /// <summary>
    /// Removes the handler added in Start, so the Spine state no longer calls into this component.
    /// </summary>
    void OnDestroy()
    {
        LionSkeletonAnimation.state.Complete -= LionAnimationsCompleteCallbacks;
    }
    /// <summary>
    /// Called by Spine each time an animation completes; all animations use track 0, and with loop
    /// true (Dance_Loop_EB) it fires on every cycle. Each branch compares state.ToString() with one
    /// animation name and usually clears tracks and sets the next animation, which drives all of
    /// the chaining.
    /// </summary>
    void LionAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {






        // Normal idle cycle: idelcount rises on every completion while below 4, so Idle replays up
        // to four times. At 4 it switches to Idle_EB, then to Idle_New (or back to Idle if
        // userIntract) with the count reset to 0.
        if (AnimationState == "Normal")
        {
            if (state.ToString().Equals("Showing_Alphabets"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
            }
            if (idelcount < 4)
            {
                idelcount = idelcount + 1;
                if (state.ToString().Equals("Idle"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                }
                else if (state.ToString().Equals("Idle_EB"))
                {
                    if(!userIntract)
                    {
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                    }
                    else
                    {
                        StartCoroutine(Idol1());
                        
                    }
                    
                }
                else if (state.ToString().Equals("Idle_New"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                }
            }
            else
            {
                if (state.ToString().Equals("Idle"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle_EB", false);
                }
                else if (state.ToString().Equals("Idle_EB"))
                {
                    if (!userIntract)
                    {
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Idle_New", false);
                        idelcount = 0;
                    }
                    else
                    {
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                        idelcount = 0;
                    }
                }
            }


            //CountingSound YEs NO
            if (state.ToString().Equals("Clapping"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                countAnimationComplete = true;
            }
            else if (state.ToString().Equals("Dance_Step"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                countAnimationComplete = true;
            }
            else if (state.ToString().Equals("Blowing_Whistle"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Dance_Pose", false);
                AnimationState = "complete";
                dancepos = 0;
            }
            else if (state.ToString().Equals("Saying_No"))
            {
                AnimationState = "Normal";
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                idelcount = 0;
            }

        }
        else if (AnimationState == "complete")
        {
            // Idle loop after a letter is completed: Happy_Jumping goes to Idle, IdleComplete
            // counts two more completions, then Idle_EB plays and the counters are set to 0.
            if (LetterCompletionIdle == 0)
            {


                if (state.ToString().Equals("Happy_Jumping"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                }
                else if (IdleComplete < 2)
                {
                    IdleComplete++;
                    if (state.ToString().Equals("Idle"))
                    {
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                    }
                    else if (state.ToString().Equals("Idle_EB"))
                    {
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                    }
                }
                else
                {
                    if (state.ToString().Equals("Idle"))
                    {
                        IdleComplete++;
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Idle_EB", false);
                        // Both counters end at 0, so when Idle_EB completes the lower branch turns
                        // it back into Idle and the loop repeats.
                        IdleComplete = 0;
                        LetterCompletionIdle = 0;
                    }
                }



            }
            else
            {
                // Dance chain: whistle to Dance_Pose (dancepos 0 to 1), Dance_Loop (1 to 2), then
                // with dancepos 2 the next completion switches to Dance_Loop_EB.
                if (state.ToString().Equals("Blowing_Whistle"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Dance_Pose", false);
                }
                else if (dancepos < 2)
                {
                    if (state.ToString().Equals("Dance_Pose"))
                    {
                        dancepos++;
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Loop", false);

                    }
                    else if (state.ToString().Equals("Dance_Loop"))
                    {
                        dancepos++;
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Loop", false);

                    }
                }
                else
                {
                    if (state.ToString().Equals("Dance_Pose") || state.ToString().Equals("Dance_Loop"))
                    {
                        LionSkeletonAnimation.state.ClearTracks();
                        LionSkeletonAnimation.state.SetAnimation(0, "Dance_Loop_EB", false);
                    }
                }
            }

            // Checked in "complete" mode whatever LetterCompletionIdle is; Dance_Loop_EB is
            // restarted as a loop and keeps playing until a coroutine replaces it.
            if (state.ToString().Equals("Dance_Loop_EB"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Dance_Loop_EB", true);
            }

            // Fan on head steps 1 to 2 to 3; Step_3 has no branch, so it holds until
            // TrasactionScreen returns to "Normal".
            if (state.ToString().Equals("Fan_On_Head_Step_1"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Fan_On_Head_Step_2", false);
                StartCoroutine(PlayClip(VoiceWhileHelicopter, 0.1f));
            }
            else if (state.ToString().Equals("Fan_On_Head_Step_2"))
            {
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Fan_On_Head_Step_3", false);
                StartCoroutine(PlayClip(FanInOutSound));
            }
            // Skateboard_1 to Skateboard_2 with its sound (sketingcount 1), one more Skateboard_2
            // (2), then Skateboard_3 with the count reset to 0.
            if (sketingcount < 2)
            {
                if (state.ToString().Equals("Skateboard_1"))
                {
                    sketingcount++;
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Skateboard_2", false);
                    StartCoroutine(PlayClip(SkateBoardSound));
                }
                else if (state.ToString().Equals("Skateboard_2"))
                {
                    sketingcount++;
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Skateboard_2", false);

                }
            }
            else
            {
                if (state.ToString().Equals("Skateboard_2"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Skateboard_3", false);
                    sketingcount = 0;

                }
            }



        }
        else if (AnimationState == "TouchComplete")
        {

            // Moves from a touch celebration into the "complete" dance chain, setting
            // LetterCompletionIdle and dancepos first so the later dance branches apply.
            if (state.ToString().Equals("Happy_Jumping"))
            {
                LetterCompletionIdle = 1;
                AnimationState = "complete";
                dancepos = 0;
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Dance_Pose", false);
            }



        }
        else if (AnimationState == "sticker")
        {
            // Sticker idle cycle: two completions keep Idle playing, then Idle to Idle_EB to
            // Idle_New, resetting idelcount to 0.
            if (idelcount < 2)
            {
                idelcount++;

                if (state.ToString().Equals("Showing_Alphabets"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                }
                else if (state.ToString().Equals("Idle"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                }
                else if (state.ToString().Equals("Idle_New"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle", false);
                }
            }
            else
            {
                if (state.ToString().Equals("Idle"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle_EB", false);
                }
                else if (state.ToString().Equals("Idle_EB"))
                {
                    LionSkeletonAnimation.state.ClearTracks();
                    LionSkeletonAnimation.state.SetAnimation(0, "Idle_New", false);
                    idelcount = 0;
                }
            }
            //Clapping
            if (state.ToString().Equals("Clapping"))
            {

                // A clap in sticker mode leads into the "complete" dance; whether it goes beyond
                // Dance_Pose depends on the current LetterCompletionIdle.
                AnimationState = "complete";
                dancepos = 0;
                LionSkeletonAnimation.state.ClearTracks();
                LionSkeletonAnimation.state.SetAnimation(0, "Dance_Pose", false);

            }

        }


    }

    //Audio play Co-Rotiune
    IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0)
    {
        // The sound setting is read when the coroutine starts; when it is off nothing plays and
        // the delay is skipped, and turning it off during a delay does not cancel a clip already
        // waiting.
        if (AudioManager.IsBtnSound)
        {
            if (Delay != 0)
            {
                yield return new WaitForSeconds(Delay);
                // PlayOneShot on this GameObject's AudioSource lets clips overlap, as the running
                // branch's four timed clips do.
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }

}
