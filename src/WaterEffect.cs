/*
 * Declares the WaterEffect MonoBehaviour, whose Start and Update bodies contain no statements.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;
using SydaTia.Game;

public class WaterEffect : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
