/*
 * Concrete menu section that adds nothing to the base section's behaviour.
 */
using UnityEngine;

public class DefaultGameMenuSection : GameMenuSection
{
   
}
