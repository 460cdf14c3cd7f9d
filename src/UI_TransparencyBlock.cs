/*
 * Declares an empty BaseUIComponent subtype that adds no members of its own.
 */
using UnityEngine;

public class UI_TransparencyBlock : BaseUIComponent {

}
