/*
 * Shows one player's name, life points and epidemy marker on a UI button. Each LateUpdate sets its
 * sprite and name colour from isPressed, so other scripts only change the flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class SelectTargetButton : MonoBehaviour
{
    /// <summary>
    /// Written by the target pickers; the look follows on the next LateUpdate.
    /// </summary>
    public bool isPressed = false;

    [SerializeField]
    private Text lifeTxt = null;

    [SerializeField]
    private Text playerName = null;

    [SerializeField]
    private Image countryFlag = null;

    [SerializeField]
    private Image epidemy = null;

    [SerializeField]
    private Sprite btnPressedSprite = null;

    [SerializeField]
    private Sprite btnReleaseSprite = null;

    public Player Player
    {
        get
        {
            return _player;
        }
    }

    private Player _player = null;
    private Button btn = null;
    private Image btnImage = null;

    private Color colorNormal = new Color(0.85f, 0.85f, 0.85f);
    private Color colorPressed = new Color(0.15f, 0.15f, 0.15f);

    private void Start()
    {
        this.btnImage = GetComponent<Image>();
    }

    /// <summary>
    /// Also activates the button, which the pickers hide before calling this.
    /// </summary>
    public void Initialize(Player player)
    {
        this.gameObject.SetActive(true);
        this._player = player;
        this.epidemy.gameObject.SetActive(player.epidemy.isEffective);
        this.playerName.text = player.name;
        this.lifeTxt.text = player.lifePoint.ToString();
    }

    private void LateUpdate()
    {
        if (this.isPressed)
        {
            this.btnImage.sprite = btnPressedSprite;
            this.playerName.color = colorPressed;
        }
        else
        {
            this.btnImage.sprite = btnReleaseSprite;
            this.playerName.color = colorNormal;
        }
    }
}
