/*
 * Ten named events, from drawing or casting cards to deck and cemetery changes.
 */
using UnityEngine;

public enum ETrigger { APlayerDrawACard, APlayerCastACardBonus, APlayerCastACardAtk, APlayerCastACardDef, APlayerDrink, APlayerLostLife, APlayerDiscardACard, SwitchToNextPlayer, OnCemeteryChanged, OnDeckChanged }
