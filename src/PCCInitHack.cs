/*
 * On Awake, activates every GameObject in Kids so they start active.
 */
using UnityEngine;

public class PCCInitHack : MonoBehaviour
{
	private void Awake()
	{
		foreach (GameObject gameObject in this.Kids)
		{
			gameObject.SetActive(true);
		}
	}

	private void Update()
	{
	}

	public GameObject[] Kids;
}
