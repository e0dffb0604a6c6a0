/*
 * Shows a paged tutorial for one pack. Fill stores the pack id. On enable, the screen selects the
 * sprite lists for the current language, rebuilds one Chip per TutoStep of that pack, and opens
 * the first page. OnChipClicked is the single page-change path shared by chips, Next and Previous.
 * It finds the clicked chip's index, sets the chips' states, takes the background sprite at that
 * index and enables the arrows according to position. Fill has to be called before the screen is
 * enabled, because OnEnable reads the pack id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackDetailController : AScreenController
{
	public Chip model;
	public Transform parent;
	public Image backgroundImage;

	[SerializeField] public List<TutoStep> stepsPackApprentice = new List<TutoStep>();
	[SerializeField] public List<TutoStep> stepsPackNormal = new List<TutoStep>();
	[SerializeField] public List<TutoStep> stepsPackCards = new List<TutoStep>();
	[SerializeField] public List<TutoStep> stepsPackCountry = new List<TutoStep>();

	[SerializeField] public List<Sprite> stepsPackApprenticeFR = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackApprenticeEN = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackApprenticeES = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackApprenticeDE = new List<Sprite>();

	[SerializeField] public List<Sprite> stepsPackNormalFR = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackNormalEN = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackNormalES = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackNormalDE = new List<Sprite>();

	[SerializeField] public List<Sprite> stepsPackCardsFR = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackCardsEN = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackCardsES = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackCardsDE = new List<Sprite>();

	[SerializeField] public List<Sprite> stepsPackCountryFR = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackCountryEN = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackCountryES = new List<Sprite>();
	[SerializeField] public List<Sprite> stepsPackCountryDE = new List<Sprite>();

	/// <summary>
	/// Active sprite lists for the current language; OnEnable swaps them for one of the
	/// per-language lists.
	/// </summary>
	[SerializeField] public List<Sprite> _stepsPackApprentice = new List<Sprite>();
	[SerializeField] public List<Sprite> _stepsPackNormal = new List<Sprite>();
	[SerializeField] public List<Sprite> _stepsPackCards = new List<Sprite>();
	[SerializeField] public List<Sprite> _stepsPackCountry = new List<Sprite>();

	/// <summary>
	/// Pack id -1 maps to the apprentice list and 0 to 2 to the others. Any other id gets a fresh
	/// empty list.
	/// </summary>
	private List<Sprite> _steps
	{
		get
		{
			switch (_packId)
			{
				case -1:
					return _stepsPackApprentice;
				case 0:
					return _stepsPackNormal;
				case 1:
					return _stepsPackCards;
				case 2:
					return _stepsPackCountry;
			}

			return new List<Sprite>();
		}
	}

	/// <summary>
	/// Same id mapping for step lists. The step count sets how many pages exist, while sprites come
	/// from _steps by index, so each localized sprite list needs at least as many entries as its
	/// step list.
	/// </summary>
	private List<TutoStep> steps
	{
		get
		{
			switch (_packId)
			{
				case -1:
					return stepsPackApprentice;
				case 0:
					return stepsPackNormal;
				case 1:
					return stepsPackCards;
				case 2:
					return stepsPackCountry;
			}

			return new List<TutoStep>();
		}
	}

	private List<Chip> _elements = new List<Chip>();

	public Button previous;
	public Button next;

	private int _packId;

	private int _currentIndex;

	public override void OnEnable()
	{
		base.OnEnable();

		// An unmatched language leaves the previous assignments in place, which initially are the
		// serialized lists.
		switch (LocalizationManager.GetCurrentLanguage())
		{
			case "en":
				_stepsPackApprentice = stepsPackApprenticeEN;
				_stepsPackNormal = stepsPackNormalEN;
				_stepsPackCards = stepsPackCardsEN;
				_stepsPackCountry = stepsPackCountryEN;
				break;
			case "fr":
				_stepsPackApprentice = stepsPackApprenticeFR;
				_stepsPackNormal = stepsPackNormalFR;
				_stepsPackCards = stepsPackCardsFR;
				_stepsPackCountry = stepsPackCountryFR;
				break;
			case "de":
				_stepsPackApprentice = stepsPackApprenticeDE;
				_stepsPackNormal = stepsPackNormalDE;
				_stepsPackCards = stepsPackCardsDE;
				_stepsPackCountry = stepsPackCountryDE;
				break;
			case "es":
				_stepsPackApprentice = stepsPackApprenticeES;
				_stepsPackNormal = stepsPackNormalES;
				_stepsPackCards = stepsPackCardsES;
				_stepsPackCountry = stepsPackCountryES;
				break;
		}


		_currentIndex = 0;

		// Destroys the old chips and clears the list so re-enabling does not duplicate them.
		for (int i = _elements.Count - 1; i >= 0; i--)
		{
			DestroyImmediate(_elements[i].gameObject);
		}
		_elements.Clear();

		// One chip per step; here the steps only determine how many chips are built.
		for (int i = 0; i < steps.Count; i++)
		{
			TutoStep step = steps[i];

			GameObject item = Instantiate(model.gameObject);
			item.transform.SetParent(parent, false);

			Chip chip = item.GetComponent<Chip>();
			chip.onClick = OnChipClicked;

			_elements.Add(chip);
		}

		parent.gameObject.SetActive(false);

		// Opens the first page. This needs at least one step, since with none _elements[0] is out
		// of range.
		OnChipClicked(_elements[0]);
	}

	public void Fill(int a_packId)
	{
		_packId = a_packId;
	}

	/// <summary>
	/// Relies on the Next button being non-interactable on the last page to keep the index in
	/// range.
	/// </summary>
	public void OnNext()
	{
		OnChipClicked(_elements[_currentIndex + 1]);
	}

	/// <summary>
	/// Relies on the Previous button being non-interactable on the first page.
	/// </summary>
	public void OnPrevious()
	{
		OnChipClicked(_elements[_currentIndex - 1]);
	}

	void OnChipClicked(Chip a_chip)
	{
		// -1 marks "clicked chip not found yet". Chips up to and including the clicked one get
		// SetActive(true), later ones false. With four chips and the third clicked, chips 0 to 2
		// are active, chip 3 is not, and the index becomes 2.
		_currentIndex = -1;
		for (int i = 0; i < _elements.Count; i++)
		{
			_elements[i].SetActive(_currentIndex == -1);

			if (_currentIndex == -1 && _elements[i] == a_chip)
			{
				_currentIndex = i;
			}
		}

		backgroundImage.sprite = _steps[_currentIndex];

		// With four pages, index 0 disables Previous and index 3 disables Next.
		previous.interactable = _currentIndex > 0;
		next.interactable = _currentIndex < _elements.Count - 1;
	}
}
