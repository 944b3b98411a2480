/*
 * Opens store pages through Application.OpenURL: the game's rating page, the publisher's other
 * games, and a few single-game pages. The Samsung flag switches the rating and other-games links
 * from market links to web links.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RateUtils {
	
	/// <summary>
	/// When this is true, Rate and OtherGames use the http store links instead of the market links;
	/// it is never changed here.
	/// </summary>
	static bool SAMSUMG 			= false;
	
	public const string OtherGamesUrl = "market://search?q=pub:ExampleStudio ";
	public const string RateUrl 	  = "market://details?id=car.racing.roadfighter";
	public const string MathWorkoutUrl="market://details?id=example.brickblock.classic";
	public const string WingUpUrl	  = "market://details?id=example.pinball2016";
	
	public const string ThreeUrl	  = "market://details?id=pool.eightball&&&&";

	
	public const string RateUrlSS  		  = "http://play.google.com/store/apps/details?id=car.racing.roadfighter&&&&&&&&&&&&";
	public const string OtherGamesUrlSS   = "http://play.google.com/store/search?q=pub:ExampleStudio&&&&&&&&&&&&&&&&&&&&&";

	

	

	/// <summary>
	/// The branch chooses between the web rating link and the market rating link.
	/// </summary>
	public static void Rate(){
		if(SAMSUMG){
			Application.OpenURL(RateUrlSS);
		}else{
			Application.OpenURL(RateUrl);
		}
	}
	
	public static void OtherGames(){
		if(SAMSUMG){
			Application.OpenURL(OtherGamesUrlSS);
		}else{
			Application.OpenURL(OtherGamesUrl);
		}
	}
	
	
	public static void gotoMathWorkout(){
		Application.OpenURL(MathWorkoutUrl);
	}
	public static void gotoWingUp(){
		Application.OpenURL(WingUpUrl);
	}
	public static void gotoThree ()
	{
		Application.OpenURL(ThreeUrl);
	}
}
