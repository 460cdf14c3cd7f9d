/*
 * Declares an empty Unity MonoBehaviour component with no fields or methods.
 */
using UnityEngine;


public class NpcAI_Enum : MonoBehaviour
{
}
