/*
 * Dialog relying on BaseUIMenu behaviour, adding no members of its own.
 */
using UnityEngine;

public class NotEnoughPowerDialog : BaseUIMenu
{
}
