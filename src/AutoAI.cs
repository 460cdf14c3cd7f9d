using System.Collections.Generic;
using UnityEngine;

public class AutoAI : AI
{
}
