/*
 * Plays the result badge. Start picks victory, defeat or tie by comparing the winning team with
 * the client's team, and Update grows the image from zero. When the object is destroyed, it asks
 * UIWidgetFactory for the team-mode or 1v1 result widget.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValidateAnimation : MonoBehaviour
{
    public Image image;//0%-60%
    public float speed;

    private float current = 0;
    ClientDataManager data;
    void Start()
    {
        data = ClientDataManager.Instance;
        image.transform.localScale = Vector3.zero;
        SetWinner();
    }

    void Update()
    {
        // -1 marks the animation as finished, so the destroy is scheduled only once.
        if (current == -1f)
        {
            return;
        }
        if (current >= 100)
        {
            current = -1f;
            Destroy(gameObject, 0.5f); 
            return;
        }
        current += speed * Time.deltaTime;
        float value = current / 100f;
        // Scale stops at 0.6 while current keeps rising; with speed 50 it caps at 1.2 seconds and
        // finishes at 2 seconds.
        if (value > 0.6f)
        {
            value = 0.6f;
        }
        image.transform.localScale = new Vector3(value, value, value);
    }

    private void SetWinner()
    {
        int winner = data.WinTeamID;
        if (winner == GameWinType.Tie)
        {
            image.sprite = SpriteManager.Get("validate_equal");
            return;
        }
        // A client team that is neither red nor blue leaves the sprite unchanged.
        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            if (winner == GameWinType.WINNER_RED)
            {
                image.sprite = SpriteManager.Get("validate_victory");
            }
            if (winner == GameWinType.WINNER_BLUE)
            {
                image.sprite = SpriteManager.Get("validate_defeated");
            }
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            if (winner == GameWinType.WINNER_RED)
            {
                image.sprite = SpriteManager.Get("validate_defeated");
            }
            if (winner == GameWinType.WINNER_BLUE)
            {
                image.sprite = SpriteManager.Get("validate_victory");
            }
        }
    }

    private void OnDestroy()
    {
        // Any mode other than individual gets the team result widget.
        if (data.gamemode != GameModeType.Individual_MODE)
        {
            UIWidgetFactory.Instance.CreateValidateItem();
        }
        else
        {
            UIWidgetFactory.Instance.CreateValidateItem1V1();
        }
        
    }


}
