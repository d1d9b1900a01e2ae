/*
 * Inspector data only: a hero ID and an object reference, with no behaviour.
 */
using UnityEngine;

public class TokenInfo : MonoBehaviour
{

    public string HeroID;

    public GameObject obj;
}
