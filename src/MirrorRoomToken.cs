/*
 * Plain data holder: upgrade stage (default -1), source diorama, completion flag.
 */
using UnityEngine;

public class MirrorRoomToken : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public int UpgradeToStage = -1;

	public DioramaType SourceDiorama;

	public bool DidComplete;
}
