/*
 * Runs a paged tutorial whose pages are sprites chosen by the current language. On enable it
 * rebuilds one Chip per page from model and shows the first page. Clicking a chip or pressing
 * Previous or Next selects that page, updates the background and enables the arrows only where a
 * neighbour exists. TutoStep maps a step type to a display colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TutoStep
{
	public enum EStepType
	{
		Atk,
		Def,
		General,
		Pouvoir,
		Country,
	}
	public Sprite image;

	public EStepType type = EStepType.General;

	public Color color
	{
		get
		{
			switch (type)
			{
				case EStepType.Atk:
					return new Color(255f / 255f, 43f / 255f, 43f / 255f);
				case EStepType.Def:
					return new Color(43f / 255f, 202f / 255f, 255f / 255f);
				case EStepType.General:
					return new Color(255f / 255f, 249f / 255f, 43f / 255f);
				case EStepType.Pouvoir:
					return new Color(86f / 255f, 255f / 255f, 43f / 255f);

			}

			// Country, and any other type without a case, gets white.
			return Color.white;
		}
	}
}

public class TutoController : AScreenController
{
	public List<TutoStep> steps = new List<TutoStep>();	
	public Chip model;
	public Transform parent;

	private List<Chip> _elements = new List<Chip>();
	public Image backgroundImage;
	public Button previous;
	public Button next;

	public List<Sprite> stepsFR = new List<Sprite>();
	public List<Sprite> stepsEN = new List<Sprite>();
	public List<Sprite> stepsES = new List<Sprite>();
	public List<Sprite> stepsDE = new List<Sprite>();

	public List<Sprite> _steps;

	private int _currentIndex;

	public override void OnEnable()
	{
		base.OnEnable();

		switch (LocalizationManager.GetCurrentLanguage())
		{
			case "en":
				_steps = stepsEN;
				break;
			case "fr":
				_steps = stepsFR;
				break;
			case "es":
				_steps = stepsES;
				break;
			case "de":
				_steps = stepsDE;
				break;
			// An unmatched language keeps the previously selected list; the list must not be
			// empty, since page 0 is shown at once.
			default:
				break;
		}

		_currentIndex = 0;

		for (int i = _elements.Count - 1; i >= 0; i--)
		{
			DestroyImmediate(_elements[i].gameObject);
		}
		_elements.Clear();

		for (int i = 0; i < _steps.Count; i++)
		{
			GameObject chipGO = Instantiate(model.gameObject);
			chipGO.transform.SetParent(parent, false);
			Chip chip = chipGO.GetComponent<Chip>();
			chip.onClick = OnChipClicked;
			_elements.Add(chip);
		}

		OnChipClicked(_elements[0]);
	}

	public void OnNext()
	{
		// Relies on next and previous being non-interactable at the ends, which keeps the index in
		// range.
		OnChipClicked(_elements[_currentIndex + 1]);
	}

	public void OnPrevious()
	{
		OnChipClicked(_elements[_currentIndex - 1]);
	}

	private void OnChipClicked(Chip a_chip)
	{
		// Chips up to and including the clicked one get SetActive(true), and later chips get
		// false. With four chips and the third clicked, chips 0 to 2 get true, chip 3 gets false,
		// _currentIndex becomes 2 and both arrows are enabled.
		_currentIndex = -1;
		for (int i = 0; i < _elements.Count; i++)
		{
			_elements[i].SetActive(_currentIndex == -1);
			if (_currentIndex == -1 && _elements[i] == a_chip)
				_currentIndex = i;
		}
		backgroundImage.sprite = _steps[_currentIndex];

		previous.interactable = _currentIndex > 0;
		next.interactable = _currentIndex < _elements.Count - 1;
	}
}
