/*
 * Declares three sound categories: All, Musique and Sound.
 */
using UnityEngine;

public enum ESoundCategory { All, Musique, Sound }
