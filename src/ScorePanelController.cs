/*
 * Shows the in-game score. showScoreMessage copies GameData.Score into the label and flashes one
 * of two messages, chosen by yes. The chosen text fades in over 0.4 s and out over 0.2 s, while it
 * rises to y -275 over 0.6 s and then drops to -375 over 0.2 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScorePanelController : MonoBehaviour
{
    public static ScorePanelController instance;
    private Text _scoreText;
    private RectTransform _messageOne;
    private RectTransform _messageTwo;
    private void Awake()
    {
        instance = this;
        _scoreText = transform.Find("ScoreText").GetComponent<Text>();
        _messageOne = transform.Find("MessageOne").GetComponent<RectTransform>();
        _messageTwo = transform.Find("MessageTwo").GetComponent<RectTransform>();
    }
    public void showScoreMessage(bool yes)
    {
        _scoreText.text = GameData.Score.ToString();
        if(yes)
        {
            // The fade-out starts at 0.4 s, while the rise is still running until 0.6 s.
            _messageTwo.GetComponent<Text>().DOFade(1,0.4f).OnComplete(()=> {_messageTwo.GetComponent<Text>().DOFade(0,0.2f); });
            // The message always ends at y -375, so a repeated call starts its rise from there.
            _messageTwo.DOAnchorPosY(-275,0.6f).OnComplete(()=> {_messageTwo.DOAnchorPosY(-375f, 0.2f); });
        }else
        {
            _messageOne.GetComponent<Text>().DOFade(1, 0.4f).OnComplete(() => { _messageOne.GetComponent<Text>().DOFade(0, 0.2f); });
            _messageOne.DOAnchorPosY(-275, 0.6f).OnComplete(() => { _messageOne.DOAnchorPosY(-375f, 0.2f); });
        }
    }
}
