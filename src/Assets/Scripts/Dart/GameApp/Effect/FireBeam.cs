/*
 * Forwards 2D trigger hits from one fire beam collider to its FireShot, but only for DuelBehaviour
 * objects on the monster team.
 */
using UnityEngine;
using Dart.GameApp;

public class FireBeam : MonoBehaviour
{
	public FireShot mFireShot;

	protected void OnTriggerEnter2D(Collider2D other)
	{
		DuelBehaviour monster = other.GetComponent<DuelBehaviour>();
		if (monster != null && monster.TeamType == ETeamType.TeamMonster)
		{
			mFireShot.TriggerEnteredAtFireBeam(monster);
		}
	}
}
