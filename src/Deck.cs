using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Holds live cards in _cards and drawn or removed cards in _removedCards; when isInfinite, draws
/// refill from the removed cards that were discarded.
/// </summary>
public class Deck : MonoBehaviour 
{
   #region Public Variables

   public bool isInfinite = false;

   [SerializeField] private List<CardData> cardsData = new List<CardData>();

   #endregion


   private List<ACard> _removedCards = new List<ACard>();
   private List<ACard> _cards = new List<ACard>();


   
   #region Public Methods

   public List<ACard> currentDeck
   {
      get
      {
         return _cards;
      }
   }

   public void ResetDeck() 
   {
      // Walks children from the last index down so destroying one does not shift the indices still
      // to visit.
      for (var i = transform.childCount - 1; i >= 0; i--)
      {
         DestroyImmediate(transform.GetChild(i).gameObject);
      }

      _cards.Clear();
      _removedCards.Clear();
   }

   /// <summary>
   /// Builds cards from each reference's cardsData, not this deck's own list; a CardData with count
   /// 0 or less adds no copies.
   /// </summary>
   public void CreateDeck(List<Deck> a_references) 
   {
      _cards = new List<ACard>();
      
      foreach (var reference in a_references)
      {
         foreach (var data in reference.cardsData) 
         {
            for (var i = 0; i < data.count; i++)
            {
               var cardObject = Instantiate(data.card.gameObject);
               cardObject.transform.SetParent(transform, false);
               var card = cardObject.GetComponent<ACard>();
               _cards.Add(card);
            }
         }
      }
      
      EventManager.Instance.Trigger(ETrigger.OnDeckChanged);
   }

   public void ShuffleAllCards() 
   {
      _cards = ShuffleCards(_cards);
   }

   /// <summary>
   /// OnDeckChanged fires after the removal, even when the card was not in the deck.
   /// </summary>
   public bool RemoveCard(ACard a_card) 
   {
      var removed = _cards.Remove(a_card);
      EventManager.Instance.Trigger(ETrigger.OnDeckChanged);
      
      if (removed) 
      {
         _removedCards.Add(a_card);        
         return true;
      }
      
      return false;
   }
   #endregion


   #region Private Methods

   public bool IsThereAnyCard => CountCards > 0;

   public bool IsThereCardsEnougth(int a_cardsMinimum)
   {

      // An infinite deck always reports enough cards, since draws can recycle the removed pile.
      return isInfinite || !(_cards.Count < a_cardsMinimum);
   }

   public int CountCards => _cards.Count;

   public ACard DrawFirstCard() 
   {
      ACard card = null;
      
      // Recycles only when the deck is empty: the discarded cards leave the discard pile and come
      // back, held cards stay held; with nothing discarded, this returns null.
      if (_cards.Count == 0 && isInfinite) 
      {
         foreach (var rCard in _removedCards)
         {
            if (Game.context.cemetery.Contains(rCard))
            {
               Game.context.cemetery.RemoveCard(rCard);
               _cards.Add(rCard);
            }
         }
         _removedCards.RemoveAll(x => _cards.Contains(x));
         ShuffleAllCards();
      }

      if (_cards.Count != 0) 
      {
         card = _cards[0];
         // Moves the drawn card to the removed pile; once discarded, it feeds the next refill in an
         // infinite deck.
         RemoveCard(card);
      }

      return card;
   }

   /// <summary>
   /// Fisher-Yates shuffle in place; returns the same list instance. Random.Range with ints
   /// excludes the max, so dRnd runs from i to Count-1.
   /// </summary>
   public static List<ACard> ShuffleCards(List<ACard> a_cards) 
   {
      var dCardsCount = a_cards.Count;
      // Stops one short because the last slot has only itself to swap with; empty or single-card
      // lists are left as is.
      var dRange = dCardsCount-1;
      
      for (int i = 0; i < dRange; i++)
      {
         var dRnd = Random.Range(i, dCardsCount);
         var dSave = a_cards[i];
         a_cards[i] = a_cards[dRnd];
         a_cards[dRnd] = dSave;
      }

      return a_cards;
   }
   #endregion

   #region Private Classes

   [Serializable]
      public class CardData 
      {
         #region Public Variables

         public ACard card;
         public int count = 1;
         #endregion
      }
   #endregion
}
