/*
 * Runs a seven-slot daily sign-in panel that grants coins and keeps its progress in PlayerPrefs.
 * On enable it reloads the saved sign-in count and last sign-in time and plays an open animation.
 * It then marks each slot as signed, signable or locked from those two values. A sign-in goes from
 * SignIn() to Sign to SignIn(Action), which bumps and saves the count; the callback credits coins
 * through AddCoin and its coin-flight animation, then marks the slot. Sign-in state lives in
 * static fields shared by every instance, and coin totals are read from and written to PlayerPrefs
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

    public class SignInPanel : MonoBehaviour
    {
        /// <summary>
        /// Slot objects found by the child names "1" to "7"; index i is the slot for day i + 1 of
        /// the row.
        /// </summary>
        private GameObject[] signRoot;
        private bool signState;
        private CanvasGroup CG;
        private Transform Tran_Board;
        public Button Open;
        private Button BtnAD;
        /// <summary>
        /// The slot marked canSign in the last OnEnable. Sign is given this slot, so SignIn needs
        /// OnEnable to have found one, which happens only while today has no sign-in.
        /// </summary>
        private GameObject activeRoot;
        private Text CoinText;
        /// <summary>
        /// Sign-in count modulo 5 from the latest Sign, read by ADExtra.
        /// </summary>
        private int lastIndex;
        private GameObject lastRoot;

        /// <summary>
        /// Set by Sign to the signed slot's CoinFactory child; PlayCoinGetAni spawns coins there
        /// and fades its image.
        /// </summary>
        private GameObject coinFactory;
        private GameObject coinPrefab;
        private GameObject coinTarget;

        private enum DayState
        {
            signed,
            canSign,
            canNotSign
        }

        private void OnEnable()
        {
            Debug.LogError("123");
            InitSignData();
            coinTarget = gameObject.FindChild("coinTarget");
            CG = gameObject.FindChild<CanvasGroup>("CG");
            Tran_Board = gameObject.FindChild<Transform>("BG");
            coinPrefab = gameObject.FindChild("CoinPrefab");
            // The board starts at zero scale and the group at zero alpha so the 0.2 s fade and
            // OutBack scale grow the panel in. SetUpdate(true) lets both tweens run even when
            // Time.timeScale is zero.
            Tran_Board.localScale = Vector3.zero;
            // Stops a close fade from CloseSign that may still be running, so it cannot fight the
            // new fade-in.
            CG.DOKill();
            CG.alpha = 0;
            CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            Tran_Board.DOScale(1, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);

            Open = gameObject.FindChild<Button>("Open");
            BtnAD = gameObject.FindChild<Button>("BtnAD");
            BtnAD.gameObject.SetActive(false);
            signRoot = new GameObject[7];
            // Read once here for the Open button; CheckDayState reads it again for each slot.
            signState = CheckTodaySignInState();

            Open.gameObject.SetActive(!signState);

            for (int i = 0; i < signRoot.Length; i++)
            {
                //进来先判断今天是否签到，如果签到，就设置
                signRoot[i] = gameObject.FindChild((i + 1).ToString());
                GameObject go = signRoot[i];
                DayState state = CheckDayState(i);
                go.FindChild("HasGet").SetActive(state == DayState.signed);

                if (state ==
                    DayState.canSign)
                {
                    // Only one index can equal SignDay % 7, so at most one slot becomes
                    // activeRoot. When no slot can be signed, activeRoot keeps whatever it held
                    // before.
                    activeRoot = go;
                }

                go.FindChild("Get").SetActive(state == DayState.canSign);
            }

            CoinText = gameObject.FindChild<Text>("CoinText");
            CoinText.text = GetCoin().ToString();
        }

        public void CloseSign()
        {
            // Kills the group's running tweens first so an open fade cannot fight the close.
            // Deactivation waits for the board's scale tween to finish.
            CG.DOKill();
            CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
            Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete(() => { gameObject.SetActive(false); })
                .SetEase(Ease.Linear);
        }


        /// <summary>
        /// showAD is true on the 4399 channels, TJCfg.adOpen on vivo and TJAds.RewardReady() on
        /// every other channel.
        /// </summary>
        public void SignIn()
        {
            // Coins and the slot display are updated inside Sign before the ad button is decided
            // below.
            Sign(activeRoot);
            bool showAD = false;
            if (!string.IsNullOrEmpty(TJApp.channel))
            {
                if (TJApp.channel.Equals("4399") || TJApp.channel.Equals("43992"))
                {
                    showAD = true;
                }
            }

            if (TJApp.channel == "vivo")
            {
                showAD = TJCfg.adOpen;
            }
            else if (!showAD)
            {
                showAD = TJAds.RewardReady();
            }

            BtnAD.gameObject.SetActive(showAD);
        }


        private void ADExtra()
        {
            // Each listed case, lastIndex 0 through 6, adds the same 15 coins; the panel then
            // closes the same way as in CloseSign.
            switch (lastIndex)
            {
                case 1:
                    AddCoin(15);
                    break;
                case 2:
                    AddCoin(15);
                    break;
                case 3:
                    AddCoin(15);
                    break;
                case 4:
                    AddCoin(15);
                    break;
                case 5:
                    AddCoin(15);
                    break;
                case 6:
                    AddCoin(15);
                    break;
                case 0:
                    AddCoin(15);
                    break;
            }

            CG.DOKill();
            CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
            Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete(() => { gameObject.SetActive(false); })
                .SetEase(Ease.Linear);
        }


        private void Sign(GameObject root)
        {
            lastRoot = root;
            Open.gameObject.SetActive(false);
            // SignIn(Action) increments SignDay before calling back, so days is the new count. For
            // example, 7 gives a = 2, and 5 or 10 give a = 0.
            SignIn((days) =>
            {
                int a = days % 5;
                lastIndex = a;
                // This must be set before AddCoin: StartCoroutine runs PlayCoinGetAni up to its
                // first yield at once, and that part fades coinFactory's image.
                coinFactory = root.FindChild("CoinFactory");

                // Every case adds 15 coins, so the reward does not depend on a.
                switch (a)
                {
                    case 1:
                        AddCoin(15);
                        break;
                    case 2:
                        AddCoin(15);
                        break;
                    case 3:
                        AddCoin(15);
                        break;
                    case 4:
                        AddCoin(15);
                        break;
                    case 5:
                        AddCoin(15);
                        break;
                    case 6:
                        AddCoin(15);
                        break;
                    case 0:
                        AddCoin(15);
                        break;
                }

                // Only the local a changes here; lastIndex keeps 0.
                if (a == 0)
                {
                    a = 7;
                }

                // Marks the slot as claimed at once, without waiting for the coin animation.
                root.FindChild("HasGet").SetActive(true);
                root.FindChild("Get").SetActive(false);
            });
        }

        /// <summary>
        /// Without a sign-in today, slot SignDay % 7 is next to claim and lower slots are claimed.
        /// With SignDay 3, slots 0–2 are signed, slot 3 canSign and slots 4–6 canNotSign. With
        /// SignDay 7 the row restarts at slot 0 with nothing signed.
        /// </summary>
        private DayState CheckDayState(int index)
        {
            if (!CheckTodaySignInState())
            {
                //如果今天没有签到，也就是说用户点击签到后，今天为门限
                if (index == SignDay % 7)
                {
                    return DayState.canSign;
                }

                if (index < SignDay % 7)
                {
                    return DayState.signed;
                }


                return DayState.canNotSign;
            }

            // With a sign-in today, slots below GetToDay() include today's: the whole row after
            // the seventh.
            if (index < GetToDay())
            {
                return DayState.signed;
            }


            return DayState.canNotSign;
        }

        //今天是几号
        private int GetToDay()
        {
            // Returns the 1-based day of the row. After a sign-in today, SignDay 7 gives 7 and
            // SignDay 3 gives 3. Without one, SignDay 3 gives 4, the day a sign-in now would fill.
            int day = SignDay % 7;
            if (CheckTodaySignInState())
            {
                return day == 0 ? 7 : day;
            }

            return day + 1;
        }

        public IEnumerator PlayCoinGetAni(int level = 10)
        {
            int tempScore = GetCoin();
            Debug.Log("tempScore:" + tempScore);
            coinFactory.GetComponent<Image>().DOFade(0, 0.2f);
            // WaitForSeconds uses scaled time, so while Time.timeScale is zero no coins are
            // spawned.
            yield return new WaitForSeconds(0.1f);
            int coinCount = 0;
            bool showedAni = false;
            for (int i = 0; i < level; i++)
            {
                GameObject obj = Instantiate(coinPrefab);
                obj.gameObject.SetActive(true);
                obj.transform.AttachTo(transform);
                obj.transform.position = coinFactory.transform.position;
                // Coin i starts its 0.3 s flight to coinTarget after 0.1 × i seconds, so ten coins
                // leave over 0.9 s.
                var tweener = obj.GetComponent<RectTransform>().DOMove(coinTarget.transform.position, 0.3f)
                    .OnComplete(() =>
                    {
                        float t = UnityEngine.Random.Range(0.4f, 0.8f);
                        // Only the first coin to arrive starts the counter tween; showedAni is
                        // shared by every closure created in this call.
                        if (!showedAni)
                        {
                            showedAni = true;


                            // Counts tempScore up to the saved total over 0.3 + 0.1 × (level − 1)
                            // seconds, which is 1.2 s for the default 10, after a 0.3 s delay.
                            // When it ends it sets the exact total and fades the factory image
                            // back in.
                            DOTween.To(() => tempScore, (x) => tempScore = x, GetCoin(), 0.3f + 0.1f * (level - 1))
                                .SetEase(Ease.InCubic)
                                .OnUpdate(() => { CoinText.text = tempScore.ToString(); }).OnComplete(() =>
                                {
                                    CoinText.text = GetCoin().ToString();
                                    coinFactory.GetComponent<Image>().DOFade(1, 0.2f);
                                })
                                .SetDelay(0.3f);
                        }

                        //中间的渐渐消失
                        obj.gameObject.transform.DOScale(0.5f, t);


                        coinCount++;
                        Destroy(obj);
                    }).SetDelay(0.1f * i);
            }
        }


        public static void InitSignData()
        {
            // Missing keys read as 0. A missing or unparsable time string leaves lastSignTime at
            // 0, the never-signed value.
            SignDay = PlayerPrefs.GetInt("SignDay");
            long.TryParse(PlayerPrefs.GetString("lastSignTime"), out lastSignTime);
        }

        public static bool CheckTodaySignInState()
        {
            if (lastSignTime == 0)
            {
                return false;
            }

            // The ticks come from DateTime.Now, so both dates are local calendar days; a sign-in
            // at 23:59 yesterday does not count as today.
            DateTime dateTime = new DateTime(lastSignTime);
            if (DateTime.Now.Date == dateTime.Date)
            {
                return true;
            }

            return false;
        }

        public void SignIn(Action<int> callBack)
        {
            // The callback runs after the increment but before the new time is saved. During it,
            // CheckTodaySignInState still reports the earlier day's state.
            SignDay++;
            callBack(SignDay);
            lastSignTime = DateTime.Now.Ticks;
            PlayerPrefs.SetString("lastSignTime", lastSignTime.ToString());
            PlayerPrefs.SetInt("SignDay", SignDay);
        }

        /// <summary>
        /// coinCount is added to the saved total; every call plays the default 10-coin animation,
        /// started first so that it counts up from the old total.
        /// </summary>
        private void AddCoin(int coinCount)
        {
            StartCoroutine(PlayCoinGetAni());
            PlayerPrefs.SetInt("Coin", GetCoin() + coinCount);
        }

        private int GetCoin()
        {
            // A missing Coin key reads as 0.
            return PlayerPrefs.GetInt("Coin");
        }


        /// <summary>
        /// Total sign-ins ever made. It is never reset, and slot positions come from it modulo 7.
        /// </summary>
        private static int SignDay;
        private static long lastSignTime;
        private static long GameFirstTime;
    }
