/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.AI;
using ZENVOVIK;

public class InstructionPoliceAi : MonoBehaviour
{
}
