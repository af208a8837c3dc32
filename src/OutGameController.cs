/*
 * Sends the end of a run to one of three boards: title, continue or game over. It remembers
 * whether a continue has already been used since the last Reset, and Init must run first to wire
 * the boards.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OutGameController : MonoBehaviour
{
    protected MainController _main;
    [SerializeField] protected GameOverBord _gameOverBord;
    [SerializeField] protected ContinueBord _continueBord;
    [SerializeField] protected TitleBord _titleBord;

    protected bool _isContinue;

    public GameOverBord GameOverBord
    {
        get { return _gameOverBord; }
    }
    
    public void Init(MainSaveData loadData)
    {
        _main = MainController.Instance;
        _gameOverBord.SetParams(this, loadData);
        _continueBord.SetParams(this);
        _titleBord.SetParams(this);
    }
    
    public void InitRun(MainSaveData loadData, Action complete)
    {
        _titleBord.InitRun(loadData, complete);        
    }

    /// <summary>
    /// Clears the flag so that the next qualifying run offers a continue again.
    /// </summary>
    public void Reset()
    {
        _isContinue = false;
    }

    /// <summary>
    /// Training runs go to the title. Otherwise a score of at least 100 with no continue used opens
    /// the continue board: a first death at 150 offers a continue, and after Continue the next
    /// death goes to game over. Both non-training cases display the wave word.
    /// </summary>
    public void StartRun()
    {

        if (_main.IsTraining)
        {
            _titleBord.StartRun();
            return;
        }

        if (!_isContinue && _main.Score.Score >= 100)
        {
            _continueBord.StartRun();
        }
        else
        {
            _gameOverBord.StartRun();
        }
        
        _main.UITextMaker.DisplayWord("WAVE " + _main.EnemyMaker.CurWaveCount.ToString(), false, false, _main.UIColor.BLACK);
    }

    public void Continue()
    {
        _isContinue = true;
        _continueBord.Die(_main.ContinueGame);
        _main.UITextMaker.DisplayWord("CONTINUE", true, true, _main.UIColor.SKY);
    }
    /// <summary>
    /// Closes the continue board with no callback and goes straight to the game-over sequence.
    /// </summary>
    public void GiveUp()
    {
        _continueBord.Die(null);
        _gameOverBord.StartRun();
    }

    public void DisplayTitle()
    {
        _titleBord.StartRun();
        _main.UITextMaker.Reset();
    }

    /// <summary>
    /// Hides the game-over board before the game is reset.
    /// </summary>
    public void Return()
    {
        _gameOverBord.Die();
        _main.ResetGame();
    }
}
