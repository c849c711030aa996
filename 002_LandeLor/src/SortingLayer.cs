/*
 * Copies a serialized sorting layer name and order onto every Renderer on this GameObject, at
 * Awake and again whenever the values are edited in the inspector.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
	[SerializeField]
	[SortingLayer]
	private string layerName = "Default";

	[SerializeField]
	private int orderInLayer = 0;
	
	private Renderer _renderer;

	void Awake()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName
	{
		get{ return layerName; }
		set
		{
			layerName = value;
			// Each setter updates all attached renderers, not just the first.
			Renderer[] renderers = GetComponents<Renderer>();
			foreach(Renderer r in renderers)
			{
				r.sortingLayerName = layerName;
			}
		}
	}
	public int OrderInLayer
	{
		get{ return orderInLayer; }
		set
		{
			orderInLayer = value;
			Renderer[] renderers = GetComponents<Renderer>();
			foreach(Renderer r in renderers)
			{
				r.sortingOrder = orderInLayer;
			}
		}
	}

	/// <summary>
	/// Reapplies the edited field values through the setters so the change shows immediately.
	/// </summary>
	void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}
}

class SortingLayerAttribute : PropertyAttribute
{
	
}
