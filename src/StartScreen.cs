/*
 * Adds nothing to InterfaceScreen; all of its behaviour is inherited.
 */
using UnityEngine;

public class StartScreen : InterfaceScreen 
{
}
