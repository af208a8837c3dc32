/*
 * Shows a short speech-bubble line after a run starts, picked at random from a Japanese or an
 * English list and timed by a DOTween sequence. Init must come first: it reads the saved flag,
 * finds the RectTransform and the child Text, hides the bubble and fills both lists. StartRun may
 * skip showing anything, and Hide or a later StartRun kills any sequence still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class SpeechController : MonoBehaviour
{
	protected MainController _main;
	protected Sequence _seq;

	protected RectTransform _rectTrans;
	protected Text _text;

	/// <summary>
	/// Loaded from save data. While it is true, StartRun shows a line only on a new best score or
	/// on a winning one-in-RANDOM_RATE roll.
	/// </summary>
	protected bool _isUpdate1_3 = true;

	/// <summary>
	/// The int Random.Range excludes its upper bound, so with 3 the roll is 0, 1 or 2 and a line
	/// shows only on 0, one time in three.
	/// </summary>
	protected int RANDOM_RATE = 3;
	protected List<string> _strListEN = new List<string> ();
	protected List<string> _strListJP = new List<string> ();

	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;

		_isUpdate1_3 = loadData.isUpdate1_3;

		_rectTrans = this.GetComponent<RectTransform> ();
		_text = this.GetComponentInChildren<Text> ();

		Hide ();
		SetStrList ();
	}

	public void StartRun()
	{
		// The bubble is skipped unless the flag is false, the score is a new best, or the roll is
		// 0. Once past this check the flag is set, so every later run uses the gates.
		if(_isUpdate1_3 == true && _main.Score.IsNewBest == false && UnityEngine.Random.Range(0,RANDOM_RATE) != 0 )
		{ return; }
		_isUpdate1_3 = true;

		// Stored in _seq so Hide or the next StartRun can kill it.
		KillSeq ();
		Sequence seq = DOTween.Sequence ();
		// Timeline: wait 0.55 s, scale the bubble up with clear text, turn the text white 0.06 s
		// later, then 0.39 s more of intervals around an empty callback.
		seq.AppendInterval (0.55f);
		seq.AppendCallback (()=>{
			_rectTrans.localScale = Vector3.one;
			_text.color = Color.clear;
			SetText();
		});
		seq.AppendInterval (0.06f);
		seq.AppendCallback (()=>{
			_text.color = Color.white;
		});
		seq.AppendInterval (0.33f);
		seq.AppendCallback (()=>{
		});
		seq.AppendInterval (0.06f);

		_seq = seq;
	}

	public void Hide()
	{
		KillSeq ();
		// Zero scale hides the bubble while its GameObject stays active.
		_rectTrans.localScale = Vector3.zero;
	}

	protected void KillSeq()
	{
		if (_seq != null) {
			_seq.Kill ();
		}
	}



	protected void SetText()
	{
		// English is used for every system language other than Japanese.
		List<string> useList = _strListEN;
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			useList = _strListJP;
		}
		// The int overload excludes Count, so any index from 0 to Count−1 can be picked.
		_text.text = useList [UnityEngine.Random.Range(0,useList.Count)];
	}

	protected void SetStrList()
	{
		// Clearing first keeps repeated calls from duplicating entries. The \n in each string
		// splits the bubble text into lines.
		_strListEN.Clear ();
		_strListJP.Clear ();
		_strListJP.Add ("おばあさんたちに\n大人気のゲーム\nTIME LOCKER");
		_strListJP.Add ("おじいさんたちが\n超食いつくゲーム\nTIME LOCKER");
		_strListJP.Add ("老人がハマる!\nTIME LOCKER");

		_strListJP.Add ("無印良品っぽい\n雰囲気のゲーム\nTIME LOCKER");
		_strListJP.Add ("冠婚葬祭に\nぴったりのゲーム\nTIME LOCKER");
		_strListJP.Add ("お中元・お歳暮に\nTIME LOCKER");

		_strListJP.Add ("種をまいて\n畑を育てて\n最終的に\n燃やすゲーム");
		_strListJP.Add ("カッパのお皿に\n水をくむ\n戦略ゲーム\nTIME LOCKER");
		_strListJP.Add ("本気で整形を\n考えたことがある");

		_strListJP.Add ("カブトムシと\nクワガタの匂いは\nぜんぜん違う");
		_strListJP.Add ("エイリアン3も\nそんなに悪くない");
		_strListJP.Add ("エグザイルと\nケミストリーが\n駅前で大喧嘩なう");

		_strListJP.Add ("新ドラマ\n坊主vs神父\nご期待ください");
		_strListJP.Add ("水曜ドキュメント\n船酔い漁師\nご期待ください");
		_strListJP.Add ("映画\nいとこvsはとこ\n見逃すな!");

		_strListJP.Add ("新ドラマ\n執行猶予付き刑事\nお楽しみに!");
		_strListJP.Add ("コンドミニアム\nvs\nコンドロイチン");

		_strListJP.Add ("ヘレンケラーも\nハマった!\nTIME LOCKER");
		_strListJP.Add ("ジャックニコルソン\nもハマった!\nTIME LOCKER");

		_strListJP.Add ("カメはかわいい");
		_strListJP.Add ("犬はかわいい");

		_strListJP.Add ("あなたのうしろに\nTIME LOCKER");					
		_strListJP.Add ("あなたのうしろに\n立っている\n髪の長い女は\n誰ですか?");				
		_strListJP.Add ("あなたのうしろに\n立っている\n血だらけの男は\n誰ですか?");

		_strListJP.Add ("作業しながら\n鼻毛を抜いていたら\n全部なくなって\nしまった");				
		_strListJP.Add ("大丈夫か?\nきみの弟が公園で\n鳩をいっぱい\n捕まえてたぞ");		
		_strListJP.Add ("いいのか?\nきみの妹が\n砂鉄を売って\n大儲けしてるぞ");		
		_strListJP.Add ("アップルパイだ!\nアップルパイが\n復讐にきたんだ!");		
		_strListJP.Add ("わかったぞ!\n犯人は\nジャックニコルソン!");			
		_strListJP.Add ("あなたの弟は\n鳩を捕りすぎた");			
		_strListJP.Add ("ローソンの\nコロッケはうまい");
		_strListJP.Add ("バーガーキングの\nワッパーは\n最高だ!");
		_strListJP.Add ("『脱亜論』\n時空をねじ曲げ\n亜空間からの\n脱出をはかる方法");
		_strListJP.Add ("誰かネクタイの\n機能を説明してくれ");
		_strListJP.Add ("親子丼に入ってる\n鶏肉がじゃまだ!");

		_strListEN.Add ("Your grandpa is\na great guitarist");
		_strListEN.Add ("Your grandpa is\na great psychic");
		_strListEN.Add ("Your grandpa is\nthe Jack Nicholson");

		_strListEN.Add ("I also saw\nFight Club");
		_strListEN.Add ("I love\nFight Club");
		_strListEN.Add ("Alien3 is\nnot so bad");

		_strListEN.Add ("Why? I feel\nthe smell\nof grandfather...");
		_strListEN.Add ("Why? I feel\nthe smell of\nJack Nicholson...");
		_strListEN.Add ("Why? I feel\nthe smell of\nBen Affleck...");

		_strListEN.Add ("Most\npopular game\nin grandmothers!");
		_strListEN.Add ("Most\npopular game\nin grandfathers!");

		_strListEN.Add ("Help me!\nJack Nicholson is\nin my room!!");

		_strListEN.Add ("Who is it?\nlong hair woman\nbehind you");
		_strListEN.Add ("It is the Apple pie!!\nApple pie comes\nto revenge!");
		_strListEN.Add ("That's what!?\nApple pie is\nflying in the sky!");
		_strListEN.Add ("Please stop!\ncollect the teeth\nof Jack Nicholson");
		_strListEN.Add ("I was unplug\nall of the\nnose hair");
		_strListEN.Add ("You name is\nJack Nicholson");
		_strListEN.Add ("Think that of\nthe Jack Nicholson\nthat was launched\ninto space");
		_strListEN.Add ("Do not offend me!\nI send a St.Bernard\nin your room!");
		_strListEN.Add ("I send\nJack Nicholson\nin your room!\nOK!?");
		_strListEN.Add ("Jack Nicholson\nis behind you");
		_strListEN.Add ("I love\nDeadSpace2");
		_strListEN.Add ("Your brother\nhad been talking\nto pigeons\nin the park");
		_strListEN.Add ("Your father\nhas overfishing\nthe pigeons\nin the park");
		_strListEN.Add ("Your sister\nis engaged\nin the fishery\nin secret");
		_strListEN.Add ("Your mother has\nlearned ballet\nin secret");
		_strListEN.Add ("Please help!\nmy grandfather is\ndancing endlessly");
		_strListEN.Add ("My mother will\ncollect the pigeons\nin the park\nevery day");
		_strListEN.Add ("Your friend is\nJack Nicholson");
		_strListEN.Add ("Your friend\nis the dove");
		_strListEN.Add ("Your father has\nbrought up\nthe frog eggs\nin secret");
		_strListEN.Add ("I understand!\nThe culprit is\nJack Nicholson!");		
	}
}
