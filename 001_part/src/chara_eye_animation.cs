/*
 * Each frame, drives the alpha of one material's "_MainColor" on this object's renderer from a
 * dummy bone's local X scale, leaving the color's RGB unchanged.
 */
using System;
using UnityEngine;

[System.Serializable]
public class chara_eye_animation : MonoBehaviour
{
	public int matNo;

	public GameObject dummyBone;

	private Vector3 raw;

	private float weight;

	private Color wk_color;

	public chara_eye_animation()
	{
		weight = 1f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Frames where matNo is past the renderer's material count are skipped.
		if (matNo < gameObject.renderer.materials.Length)
		{
			Material material = gameObject.renderer.materials[matNo];
			Vector3 localScale = dummyBone.transform.localScale;
			raw = localScale;
			wk_color = material.GetColor("_MainColor");
			// Alpha is twice the X scale, so a scale of 0.5 gives alpha 1.
			material.SetColor("_MainColor", new Color(wk_color.r, wk_color.g, wk_color.b, raw[0] * 2f));
		}
	}

	public virtual void Main()
	{
	}
}
