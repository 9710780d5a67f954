using UnityEngine;
using DG.Tweening;

/// <summary>
/// Flies this soul to the object tagged SoulCurrency over Duration seconds, then destroys it. With
/// no such object, Start throws.
/// </summary>
public class SoulCollection : MonoBehaviour {
	private GameObject Soul;
	public float Duration=0.05f;
	// Use this for initialization
	void Start () {
		Soul = GameObject.FindGameObjectWithTag ("SoulCurrency");
		transform.DOMove (Soul.transform.position, Duration, false).OnComplete (() => {
			Destroy(gameObject);
		});
	}
}
