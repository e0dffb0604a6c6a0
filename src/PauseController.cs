/*
 * Declares no members of its own, so all its behaviour comes from AScreenController.
 */
using UnityEngine;

public class PauseController : AScreenController
{
}
