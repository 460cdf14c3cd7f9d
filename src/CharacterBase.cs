using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public class CharacterBase : KSMono
{
}
