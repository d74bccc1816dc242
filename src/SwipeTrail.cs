/*
 * Holds private colour, gradient, trail and timer fields for a swipe trail and exposes
 * colorChangeDuration as an inspector setting; Start has an empty body.
 */
using UnityEngine;

public class SwipeTrail : MonoBehaviour {
    
    private Gradient temp;
    private Color normalColor;
    private Color targetColor;
    private Color lastColor;

    private PigeonCoopToolkit.Effects.Trails.SmoothTrail trailScript;

    private float startLifeTime;

    private float colorChangeTimer;
    private float tempTimer;
    
    private int colorIndex;
    private GradientAlphaKey[] alphaKeys;
    private GradientColorKey[] colorKeys;


    public float colorChangeDuration = 0.3f; //Время перехода от одного цвета к другому
    
    // Use this for initialization
    void Start () 
    {

    }
}
