/*
 * Draws a health bar by scaling its foreground sprite horizontally and shifting it to stay aligned
 * with the frame. Drops in health animate over HpDecreaseTime, while gains or equal values are
 * shown at once and cancel any running animation.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour 
{
	public GameObject backgroundObj;
	public GameObject foregroundObj;
	public GameObject frameObj;
	
	public bool isBossHp;
	
	private Renderer fgRenderer;
	private float backgrSize;
	private float delta;
	private float mLossyScale;
	
	private Vector3 tempVector;
	
	private Transform fgTransform;
	
	private float currentPercent = 1f;
	private float lastPercent = 1f;
	
	public float HpDecreaseTime = 0.5f;
	private float hpChangingTimer;
	
	private float displayedPercent = 1f;
	
	private void Awake()
	{
		backgrSize = frameObj.GetComponent<Renderer>().bounds.size.x;
		fgRenderer = foregroundObj.GetComponent<Renderer>();
		fgTransform = foregroundObj.transform;
		mLossyScale = gameObject.transform.lossyScale.x;
		tempVector = Vector3.zero;
	}
	
	private void Update()
	{
		if (hpChangingTimer > 0f)
		{
			hpChangingTimer -= Time.deltaTime;
			
			// Falls linearly from lastPercent toward currentPercent; for example 1.0 to 0.6 over
			// 0.5 s falls 0.8 per second.
			displayedPercent -= (lastPercent - currentPercent) * Time.deltaTime / HpDecreaseTime;
			
			SetHpBarProgress(displayedPercent);
			
			if (hpChangingTimer <= 0f)
			{
				SetHpBarProgress(currentPercent);
			}
		}
	}
	
	public void SetHPLevel(float percent)
	{
		if (percent < currentPercent)
		{
			// Starting from the displayed value lets a new hit interrupt a running animation
			// without a jump.
			lastPercent = displayedPercent;
			currentPercent = percent;
			hpChangingTimer = HpDecreaseTime;
		}
		else
		{
			SetHpBarProgress(percent);
			currentPercent = percent;
			lastPercent = percent;
			
			displayedPercent = percent;
			hpChangingTimer = 0;
		}
	}
	
	private void SetHpBarProgress(float percent)
	{
		tempVector.x = percent;
		tempVector.y = 1f;
		tempVector.z = 1f;
		
		fgTransform.localScale = tempVector;
		
		// Shifts left by half the width lost, converted to local units by the bar's lossy scale;
		// non-boss bars shift a further 4.5% of the frame width, and a full bar sits at 0.
		delta = -(backgrSize - fgRenderer.bounds.size.x) / 2f / mLossyScale;
		
		if (!isBossHp)
		{
			delta += backgrSize * 0.045f;
		}
		
		if (percent == 1f)
		{
			delta = 0f;
		}
		
		tempVector.x = delta;
		tempVector.y = 0f;
		tempVector.z = 0f;
		
		fgTransform.localPosition = tempVector;
	}
}
