/*
 * Eases the node's local position, scale and rotation from a start value to a target over a given
 * time using coroutines. After each animation an optional callback runs and the reached value
 * becomes the new From. Each kind has three overloads: one uses the stored To, one takes a target,
 * and one takes explicit from and to. The first two capture the current local value as From. Awake
 * must run first, because it caches the transform and seeds From and To. Stop cancels every
 * running animation.
 */
using UnityEngine;
using System.Collections;
using System;

public class SmoothMovement : MonoBehaviour {

	public Vector3 PositionFrom{get;set;} 
	public Vector3 PositionTo{get;set;} 
	public Vector3 ScaleFrom{get;set;} 
	public Vector3 ScaleTo{get;set;} 
	public Quaternion QuaternionFrom{get;set;} 
	public Quaternion QuaternionTo{get;set;}
	public Transform node {get;protected set;}
	public void Stop()
	{
		StopAllCoroutines();
	}
	public void Move(float time,System.Action callBack = null)
	{
		if(PositionFrom==PositionTo)
			return;
		StartCoroutine(MovePosition(PositionFrom = node.localPosition,PositionTo,time,callBack));
	}
	/// <summary>
	/// The skip test compares the target with the stored PositionFrom, meaning the end of the last
	/// finished move or the Awake value, before that field is refreshed from the node.
	/// </summary>
	public void Move(Vector3 to,float time,System.Action callBack = null)
	{
		if(PositionFrom == to)
			return;
		StartCoroutine(MovePosition(PositionFrom = node.localPosition,to,time,callBack));
	}
	public void Move(Vector3 from,Vector3 to,float time,System.Action callBack = null)
	{
		if(from == to)
			return;
		StartCoroutine(MovePosition(from,to,time,callBack));
	}

	public void Rescale(float time,System.Action callBack = null)
	{
		if(ScaleFrom==ScaleTo)
			return;
		StartCoroutine(RescalePosition(ScaleFrom = node.localScale,ScaleTo,time,callBack));
	}
	public void Rescale(Vector3 to,float time,System.Action callBack = null)
	{
		if(ScaleFrom == to)
			return;
		StartCoroutine(RescalePosition(ScaleFrom = node.localScale,to,time,callBack));
	}
	public void Rescale(Vector3 from,Vector3 to,float time,System.Action callBack = null)
	{
		if(from == to)
			return;
		StartCoroutine(RescalePosition(from,to,time,callBack));
	}

	public void Rotate(float time,System.Action callBack = null)
	{
		if(QuaternionFrom==QuaternionTo)
			return;
		StartCoroutine(RotatePosition(QuaternionFrom = node.localRotation,QuaternionTo,time,callBack));
	}
	public void Rotate(Quaternion to,float time,System.Action callBack = null)
	{
		if(QuaternionFrom == to)
			return;
		StartCoroutine(RotatePosition(QuaternionFrom = node.localRotation,to,time,callBack));
	}
	public void Rotate(Quaternion from,Quaternion to,float time,System.Action callBack = null)
	{
		if(from == to)
			return;
		StartCoroutine(RotatePosition(from,to,time,callBack));
	}
	/// <summary>
	/// The do-while runs at least once. counterTime is clamped to time so that the last frame lands
	/// exactly on the target. Progress t = counterTime/time is eased as 1-(1-t)^3, so at t=0.5 the
	/// node is 0.875 of the way. A time of 0 or less jumps straight to the target after one frame.
	/// </summary>
	IEnumerator MovePosition(Vector3 from,Vector3 to,float time,System.Action method)
	{
		float counterTime = 0;
		do
		{
			if((counterTime += Time.deltaTime)>time)
				counterTime = time;
			yield return new WaitForEndOfFrame();
			node.localPosition =  Vector3.Lerp(from,to,1-Mathf.Pow(1-(time > 0 ? counterTime/time : 1),3));
		}
		while(counterTime<time);
		// The callback runs before PositionFrom is updated to the final position.
		if(null!=method)
			method();
		this.PositionFrom = node.localPosition;
	}
	
	IEnumerator RescalePosition(Vector3 from,Vector3 to,float time,System.Action method)
	{
		float counterTime = 0;
		do
		{
			if((counterTime += Time.deltaTime)>time)
				counterTime = time;
			yield return new WaitForEndOfFrame();
			node.localScale =  Vector3.Lerp(from,to,1-Mathf.Pow(1-(time > 0 ? counterTime/time : 1),3));
		}
		while(counterTime<time);
		if(null!=method)
			method();
		this.ScaleFrom = node.localScale;
	}
	
	IEnumerator RotatePosition(Quaternion from,Quaternion to,float time,System.Action method)
	{
		float counterTime = 0;
		do
		{
			if((counterTime += Time.deltaTime)>time)
				counterTime = time;
			yield return new WaitForEndOfFrame();
			// Rotation uses a squared ease instead of a cubed one, so at t=0.5 it is 0.75 of the
			// way.
			node.localRotation =  Quaternion.Lerp(from,to,1-Mathf.Pow(1-(time > 0 ? counterTime/time : 1),2));
		}
		while(counterTime<time);
		if(null!=method)
			method();
		this.QuaternionFrom = node.localRotation;
	}
	/// <summary>
	/// Sets From equal to To for all three kinds, so the overloads without arguments do nothing
	/// until a To is assigned.
	/// </summary>
	private void Awake()
	{
		node = transform;
		
		var pos = node.localPosition;
		PositionFrom = pos;
		PositionTo = pos;
		QuaternionTo = QuaternionFrom =node.localRotation;

		var scale = node.localScale;
		ScaleFrom = scale;
		ScaleTo = scale;
	}
}
