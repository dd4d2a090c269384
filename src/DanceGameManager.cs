/*
 * Runs a memory dance game: the opponent hops over a random sequence of arrow pads, then the
 * player repeats it by touching arrows, and each round's length comes from the level data. Update
 * drives at most one of three per-frame modes, in priority order: moving a unicorn back to its
 * start, replaying the opponent's sequence, or hopping the player to its next queued input.
 * Finished jumps report through callbacks that flip these flags, so the jump-back callback decides
 * what happens next. Three misses lose; finishing all rounds awards coins and may unlock the next
 * level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DanceGameManager : MonoBehaviour
{
    public static DanceGameManager instance;
    public JumpingUnicorn player;
    public JumpingUnicorn opponent;
    public AnimationCurve curve;

    public TextMeshProUGUI lengthText;
    public TouchableDanceArrow[] arrows;
    public GameObject starEffectsPrefab;
    public GameObject smokeEffectsPrefab;

    public TextMeshProUGUI gameEndText;
    public RectTransform uiPanel;
    public GameObject[] hearts;

    Queue<JumpPad> playerInputSequence;
    Queue<JumpPad> danceSequence;
    int sequenceLength;

    bool displayDanceSequence;

    int round;
    int index;

    bool jumpingBack;
    int lives;
    JumpingUnicorn jumpingBackUnicorn;

    bool gameEnd;

    Action onJumpBackComplete;

    DancingLevelData levelData;

    private void Start()
    {
        // GenerateSequence increments before indexing, so the first round uses sequence[0].
        round = -1;
        lives = 3;
        // A duplicate removes only this component, leaving its game object in place.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        InitializeGame();
    }
    void InitializeGame()
    {
        // Level data comes from the carrier object created by the level menu; when none exists or
        // it holds no data, a built-in level 1 with random skins from 0 to 10 is used.
        if (PersistantDataLoad.instance != null)
            levelData = PersistantDataLoad.instance.data;
        if (levelData == null)
            levelData = new DancingLevelData()
            {
                level = 1,
                opponentSkin = UnityEngine.Random.Range(0, 11),
                playerSkin = UnityEngine.Random.Range(0, 11),
                levelSpeed = 3f,
                sequence = new int[] { 2, 3, 4, 5, 6 },
                reward = 10
            };
        uiPanel.localScale = Vector3.zero;
        player.Init(levelData.playerSkin, levelData.levelSpeed);
        opponent.Init(levelData.opponentSkin, levelData.levelSpeed);
        playerInputSequence = new Queue<JumpPad>();
        GenerateSequence();
    }
    public void ArrowTouched(ArrowDirection dir, Vector3 pos)
    {
        // Taps are ignored while a unicorn returns or the opponent demonstrates; otherwise each
        // tap is queued, so quick taps are played back in order.
        if (jumpingBack || displayDanceSequence)
            return;
        SoundController.instance.PlaySound(Sounds.ButtonClick, 1f);
        playerInputSequence.Enqueue(new JumpPad(dir, pos));
    }
    private void Update()
    {
        // Each branch is called every frame until its jump's callback clears the flag, since
        // PerformJump advances the jump by one frame per call.
        if (jumpingBack)
        {
            JumpBack();
            return;
        }
        if (displayDanceSequence)
        {
            OpponentJump();
            return;
        }
        if (playerInputSequence.Count > 0 && !gameEnd)
        {
            PlayerJump();
        }
    }
    void JumpBack()
    {
        jumpingBackUnicorn.PerformJump(jumpingBackUnicorn.transform.position, jumpingBackUnicorn.startingPos, () =>
        {
            jumpingBack = false;
            jumpingBackUnicorn = null;
            onJumpBackComplete?.Invoke();
        });
    }
    void OpponentJump()
    {
        // index walks the queue without dequeuing it, so the whole sequence stays in danceSequence
        // for the player to match afterwards.
        opponent.PerformJump(opponent.transform.position, danceSequence.ToArray()[index].pos, () =>
        {
            AnimateJumPad(danceSequence.ToArray()[index]);
            index++;
            if (index >= danceSequence.Count)
            {
                displayDanceSequence = false;
                // Arrows become touchable only after the opponent is back at its start.
                JumpBack(opponent, () =>
                {
                    foreach (var item in arrows)
                    {
                        item.EnableTouching(true);
                    }
                });
                index = 0;
            }
        });
    }
    void AnimateJumPad(JumpPad jumpPad)
    {
        foreach (var item in arrows)
        {
            if (item.dir == jumpPad.dir)
            {
                item.AnimatedPress();
                break;
            }
        }
    }
    void PlayerJump()
    {
        // After a correct hop the player stays on that pad, so the next queued input starts from
        // there; only a finished sequence or a miss sends it back.
        player.PerformJump(player.transform.position, playerInputSequence.Peek().pos, () =>
        {
            if (CheckIfCorrect(playerInputSequence.Dequeue().dir))
            {
                if (danceSequence.Count <= 0)
                {
                    Instantiate(starEffectsPrefab, this.player.transform.position, Quaternion.identity);
                    SoundController.instance.PlaySound(Sounds.MachineApprove, 1);
                    JumpBack(player, () =>
                    {
                        GenerateSequence();
                    });
                }
            }
            else
            {

                // With 3 lives, the first miss hides hearts[2], the second hearts[1], and the
                // third hearts[0] and then ends the game.
                hearts[lives - 1].SetActive(false);
                lives--;
                Instantiate(smokeEffectsPrefab, player.transform.position, Quaternion.identity);
                SoundController.instance.PlaySound(Sounds.NotEnough, 1);
                JumpBack(player, () =>
                {
                    foreach (var item in arrows)
                    {
                        item.EnableTouching(false);
                    }
                });
                if (lives <= 0)
                {
                    EndGame();
                    return;
                }
                // Undoing the increment makes GenerateSequence rebuild the same round length with
                // new random pads; the demonstration waits until the jump back completes, because
                // Update checks jumpingBack first.
                round--;
                GenerateSequence();
            }
        });
    }
    void JumpBack(JumpingUnicorn unicorn, Action onJumpComplete)
    {
        // Only one pending callback is held, so a later call replaces an earlier one.
        jumpingBackUnicorn = unicorn;
        jumpingBack = true;
        onJumpBackComplete = onJumpComplete;
    }
    private bool CheckIfCorrect(ArrowDirection dir)
    {
        // Only a match dequeues, so a wrong direction leaves the expected pad at the front.
        if (danceSequence.Peek().dir == dir)
        {
            danceSequence.Dequeue();
            return true;
        }
        return false;
    }

    private void GenerateSequence()
    {
        foreach (var item in arrows)
        {
            item.EnableTouching(false);
        }
        round++;
        // Running past the last entry counts as a win. With the default {2,3,4,5,6}, rounds use
        // lengths 2 to 6, and reaching round 5 awards the reward.
        if (round >= levelData.sequence.Length)
        {
            EndGame(levelData.reward);
            return;
        }
        sequenceLength = levelData.sequence[round];
        lengthText.text = "length: " + sequenceLength;

        // Both queues are replaced, which drops any taps left over from the previous round.
        danceSequence = new Queue<JumpPad>();
        playerInputSequence = new Queue<JumpPad>();
        for (int i = 0; i < sequenceLength; i++)
        {
            // Random.Range(0, 4) picks one of arrows[0] to arrows[3].
            danceSequence.Enqueue(GetJumpPad(UnityEngine.Random.Range(0, 4)));
        }
        displayDanceSequence = true;
    }
    JumpPad GetJumpPad(int index)
    {
        return new JumpPad(arrows[index].dir, arrows[index].transform.position);
    }
    void EndGame(int coinReward = 0)
    {
        if (coinReward == 0)
        {
            SoundController.instance.PlaySound(Sounds.MachineNegative, 1f);
            gameEndText.text = "YOU LOOSE";
        }
        else
        {
            SoundController.instance.PlaySound(Sounds.BasketBallWin, 1f);
            gameEndText.text = "YOU WIN!";
            // Coins and the unlocked dancing level persist through CalneNor.SavedData; the unlock
            // advances only when the won level equals the stored one, so replaying an earlier
            // level unlocks nothing.
            int coins = CalneNor.SavedData.GetInt("Coins", 0);
            coins += coinReward;
            CalneNor.SavedData.SetInt("Coins", coins);
            int unlockedLevel = CalneNor.SavedData.GetInt("CurrentDancingLevel",0);
            if (levelData.level == unlockedLevel)
            {
                unlockedLevel++;
                CalneNor.SavedData.SetInt("CurrentDancingLevel", unlockedLevel);
            }
        }
        // gameEnd stops Update from playing any further queued inputs.
        gameEnd = true;
        ShowUI(true);
    }
    void ShowUI(bool state, Action onStart = null, Action onComplete=null)
    {
        // The scale tween ignores time scale, and the callbacks run when it starts and when it
        // ends.
        uiPanel.LeanScale(state? Vector3.one: Vector3.zero, 0.2f)
            .setOnStart(onStart)
            .setOnComplete(() =>
            {
                onComplete?.Invoke();
            })
            .setIgnoreTimeScale(true);
    }
    public void GoBackPress()
    {
        ShowUI(false,null, () =>
        {
            SceneManager.LoadScene("PrototypeMenu");
        });
    }
    public void TryAgainPress()
    {
        ShowUI(false, null, () =>
        {
            SceneManager.LoadScene("DancingPrototype");
        });
    }
}
