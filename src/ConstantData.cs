/*
 * Holds mutable flags and store URLs as static fields shared by every script. SetMarketPlaceLinks
 * lower-cases MarketPlace and fills the rate and promotion link fields for the matching store. It
 * must run before those fields are read, because until then they keep their initial values.
 */
using UnityEngine;
using System;

public class ConstantData {

	/// <summary>
	/// This is compared after lower-casing, so "Google" or "GOOGLE" also selects the google branch.
	/// A value that matches no branch leaves every link unchanged.
	/// </summary>
	public static string MarketPlace = "google";//playstore
	/// <summary>
	/// These flags are shared state that any script can set. As statics they keep their values
	/// across scene loads until code resets them.
	/// </summary>
	public static bool isTracingMode=false;
	public static bool isCountLearningMode=false;
	public static bool StopBtwn=true;
	public static bool IsShowModel = true;
    public static bool IsGameStartsFirstTime = true;
    public static bool isLeafAnimation = false;
    public static bool isTouchNumberMode = false;
    public static bool isFillTheBlankMode = false;
    public static bool isCorrectBtnPressed = false;
    public static bool isCountLearningFirstime = false;
    public static bool isClosePressed = false;
    public static bool isGiftBoxPressed = false;
    public static bool IsGud_Stic_Gift_Available = false;

    public static bool IsAnimFirstTime = false;

    public static bool IsLogoAnimation = false;


    /// <summary>
    /// RATE_US stays empty until SetMarketPlaceLinks assigns a store page for google, ios or
    /// amazon.
    /// </summary>
    public static string RATE_US = string.Empty;
	public static string IsScreenName =string.Empty;

	public static bool IsMoreAppKids=true;
	/// <summary>
	/// These start as a single space, and only the google branch assigns every one of them.
	/// </summary>
	public static string ABCKIDSURL=" ";
	public static string MATHKIDSURL=" ";
	public static string SPELLKIDSURL=" ";
	public static string COLORANDSHAPEURL=" ";
	public static string PUZZLEKIDSURL=" ";
    //new Game Links
    public static string FRUITBLASTURL = " ";
    public static string GUMMYPARADISEURL = " ";
    public static string BALLOONPARADISEURL = " ";
    public static string ICECREANPARADISEURL = " ";


    void OnEnable()
	{
		SetMarketPlaceLinks ();   
	}

	public static void SetMarketPlaceLinks(){

		// The lower-cased value is written back, so any later reads of MarketPlace also see lower
		// case.
		MarketPlace = MarketPlace.ToLower ();
		// Example: "Google" becomes "google" here, and this branch assigns all ten link fields.
		if (MarketPlace == "google") {
			RATE_US = "https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing";
			SPELLKIDSURL = "https://play.google.com/store/apps/details?id=com.lannolin.abc.spelling.toddler.spell.phonics";
			COLORANDSHAPEURL = "https://play.google.com/store/apps/details?id=com.lannolin.shapes.colors.toddler";
			PUZZLEKIDSURL = "https://play.google.com/store/apps/details?id=com.lannolin.jigsaw.puzzles.kids";
			ABCKIDSURL = "https://play.google.com/store/apps/details?id=com.lannolin.abc_kids_toddler_tracing_phonics";
			MATHKIDSURL = "https://play.google.com/store/apps/details?id=com.lannolin.math.kids.counting";
            FRUITBLASTURL = "https://play.google.com/store/apps/details?id=com.lannolin.tap.blast.match3.puzzle";
            GUMMYPARADISEURL = "https://play.google.com/store/apps/details?id=com.lannolin.gummy.paradise.drag.match";
            BALLOONPARADISEURL = "https://play.google.com/store/apps/details?id=com.lannolin.match3_balloon_puzzle_game";
            ICECREANPARADISEURL = "https://play.google.com/store/apps/details?id=com.lannolin.ice.cream.paradise.match3";
        } else if (MarketPlace == "ios") {
			
			// The ios branch sets nine fields and leaves FRUITBLASTURL unchanged.
			RATE_US = "http://itunes.apple.com/app/idRATE_US_APP_ID";
			ABCKIDSURL = "http://itunes.apple.com/app/idABC_KIDS_APP_ID";
			SPELLKIDSURL = "http://itunes.apple.com/app/idSPELL_KIDS_APP_ID";
			COLORANDSHAPEURL = "http://itunes.apple.com/app/idCOLOR_AND_SHAPE_APP_ID";
			PUZZLEKIDSURL = "http://itunes.apple.com/app/idPUZZLE_KIDS_APP_ID";
			MATHKIDSURL = "http://itunes.apple.com/app/idMATH_KIDS_APP_ID";
            GUMMYPARADISEURL = "http://itunes.apple.com/app/idGUMMY_PARADISE_APP_ID";
             BALLOONPARADISEURL = "http://itunes.apple.com/app/idBALLOON_PARADISE_APP_ID";
   			 ICECREANPARADISEURL = "http://itunes.apple.com/app/idICE_CREAM_PARADISE_APP_ID";


        } else if (MarketPlace == "amazon") {
			
			// The amazon branch sets only RATE_US and FRUITBLASTURL, so every other link keeps
			// whatever it held before the call.
			RATE_US = "http://www.amazon.com/gp/mas/dl/android?p=com.lannolin.numbers123.toddler.counting.tracing";
            FRUITBLASTURL = "http://www.amazon.com/gp/mas/dl/android?p=com.lannolin.tap.blast.match3.puzzle";


            } else if (MarketPlace == "samsung") {
			
			
		}
	}
}
