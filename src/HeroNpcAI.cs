using System.Collections.Generic;
using UnityEngine;

public class HeroNpcAI : AI
{
}
