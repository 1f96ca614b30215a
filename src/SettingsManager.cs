/*
 * The options screens' host, found by tag "OptionsManager". Menus hide themselves while it is enabled.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
}
