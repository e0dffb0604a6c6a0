/*
 * Builds one HandSecondaryUI panel per given player by cloning a model and placing each clone on
 * the matching locator; Reset destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandSecond : MonoBehaviour {
    public List<Transform> locators;
    public HandSecondaryUI model;

    internal List<HandSecondaryUI> hands = new List<HandSecondaryUI>();

    public void DisplayPlayers(List<Player> a_players) {
        for (int i = 0; i < a_players.Count; i++) {
            GameObject newHandGameObject = Instantiate(model.gameObject);
            HandSecondaryUI newHandUI = newHandGameObject.GetComponent<HandSecondaryUI>();
            hands.Add(newHandUI);
            // Index i pairs players with locators, so there must be at least as many locators as
            // players.
            newHandGameObject.transform.SetParent(locators[i], false);
            newHandGameObject.transform.position = locators[i].position;
            
            newHandUI.Fill(a_players[i]);
        }
    }

    internal void Reset() {
        for(int i = hands.Count - 1; i >= 0; i--) {
            DestroyImmediate(hands[i].gameObject);
        }
        hands.Clear();
    }
}
