/*
 * Represents one playing card as a Unity UI object. It loads the card's face and back sprites from
 * the current settings and runs DOTween animations for dealing, moving, flipping between face and
 * back, shaking and a fading hint marker. Most of these tweens call SetUpdate(true), so they keep
 * running when Time.timeScale changes. Initialize must run first, because it assigns mTransform
 * and the child and component references that nearly every other member uses. The card's side
 * (isBack) and its CardColumn decide whether the shadow shows and which NewGamePage storage
 * transform the card is parented to after a move. Input events reach the game through the Action
 * fields.
 */
using System;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Scripts.Component.Element {
    /// <summary>
    /// CardColumn codes used below: -2 is the WashCardsStorageTransform pile, -1 the
    /// OpenListStorageTransform, 0 to 6 index DealAreaStorageTransforms, and 7 to 10 map to
    /// CollectAreaStorageTransforms[CardColumn - 7].
    /// </summary>
    public class PokerCard : MonoBehaviour {
        /// <summary>
        /// Read only in OnSelected, where true makes the selection publish this card's column,
        /// index and transform to NewGamePage.
        /// </summary>
        public bool IsInGamePool;

        private bool isSelecting;

        /// <summary>
        /// 是否被选中	
        /// </summary>
        public bool IsSelecting {
            get { return isSelecting; }
            // The setter copies the value into isClickThisCard. IsBack writes the isSelecting
            // field directly, so turning a card face down clears isSelecting but leaves
            // isClickThisCard as it was.
            set {
                isSelecting = value;
                if (isSelecting) {
                    isClickThisCard = true;
                }
                else {
                    isClickThisCard = false;
                }
            }
        }

        /// <summary>
        /// Tweens to the given scale over 0.1 s, independent of Time.timeScale.
        /// </summary>
        private void SetGameObjectScale(Vector3 scale) {
            mTransform.DOScale(scale, 0.1f).SetUpdate(true);
        }

        private bool isChecking;

        /// <summary>
        /// 是否可交换
        /// </summary>
        public bool IsChecking {
            get { return isChecking; }
            set { isChecking = value; }
        }

        private bool isMoving;

        /// <summary>
        /// 是否移动
        /// </summary>
        public bool IsMoving {
            get { return isMoving; }
            set { isMoving = value; }
        }

        /// <summary>
        /// 移动前先延延一段时间
        /// </summary>
        private float moveDelay;

        public float MoveDelay {
            get { return moveDelay; }
            set { moveDelay = value; }
        }

        public Transform mTransform;

        /// <summary>
        /// 当前位置
        /// </summary>
        private Vector3 curentPosition;

        /// <summary>
        /// The setter also writes mTransform.localPosition, so assigning it snaps the card there.
        /// Tween callbacks assign it only after the move has finished, so the stored value matches
        /// where the tween left the card.
        /// </summary>
        public Vector3 CurentPosition {
            get { return curentPosition; }
            set {
                curentPosition = value;
                mTransform.localPosition = curentPosition;
            }
        }

        /// <summary>
        /// 目标位置
        /// </summary>
        private Vector3 targetPosition;

        public Vector3 TargetPosition {
            get { return targetPosition; }
            set { targetPosition = value; }
        }

        /// <summary>
        /// 目标距离
        /// </summary>
        private float targetDistance;

        private Vector3 targetDirection;

        /// <summary>
        /// Set by SetDoScale. While true, Update returns at once.
        /// </summary>
        private bool isDoScale;

        /// <summary>
        /// True stops movement, clears selection and shows the back; false sets isMoving and shows
        /// the face. The shadow is not refreshed here. The CardColumn setter reads IsBack, so a
        /// column assigned after a flip decides the shadow.
        /// </summary>
        public bool IsBack {
            get { return isBack; }
            set {
                isBack = value;
                if (isBack) {
                    isMoving = false;
                    isSelecting = false;
                    SetActiveFront(false);
                }
                else {
                    isMoving = true;
                    SetActiveFront(true);
                }
            }
        }

        private float timeForward;
        private float delayForward;

        /// <summary>
        /// Setting it restarts delayForward at 0 and raises isForward. Update then adds frame time
        /// to delayForward until it reaches this value.
        /// </summary>
        public float TimeForward {
            get { return timeForward; }
            set {
                timeForward = value;
                delayForward = 0;
                isForward = true;
            }
        }

        public bool isForward = false;

        public bool isClickThisCard = false;

        /// <summary>
        /// 卡片层级, 用于动画间等待处理
        /// </summary>
        private int currentDepth;

        public int CurrentDepth {
            get { return currentDepth; }
            set { currentDepth = value; }
        }

        /// <summary>
        /// Starts true, so a new card counts as face down. Both BackToOpen overloads clear this
        /// field at once, while the visual swap through IsBack waits for a tween to complete.
        /// </summary>
        private bool isBack = true;

        /// <summary>
        /// 是否可拖动
        /// </summary>
        public bool DragOrNot;

        public Suit CardSuit;

        /// <summary>
        /// 卡牌点数
        /// </summary>
        public int CardNumber;

        /// <summary>
        /// 卡牌颜色
        /// </summary>
        public string CardColor;

        public Button_Press CardBgBoxCollider2D;
        public Transform CardBgTransform;
        public Transform CardShadowTransform;
        public Image CardBgSprite;
        public Transform Content;
        public Button CardBackBoxCollider2D;
        public Image CardBackSprite;

        public PokerCardDrag DragAndDropController;

        public ScaleEff CardScaleEff;
        public ScaleSpecial ScaleSpecial;
        private int cardcolumn;
        public int CardIndex;
        /// <summary>
        /// The shadow hides when the card is face down or the column is outside 0 to 6. For
        /// example, a face-up card assigned 3 shows its shadow, while -1, -2 or 8 hide it.
        /// </summary>
        public int CardColumn {
            get { return cardcolumn; }
            set {
                cardcolumn = value;
                if (IsBack || cardcolumn < 0 || CardColumn > 6) {
                    SetShadowShow(false);
                }
                else {
                    SetShadowShow(true);
                }
            }
        }
        /// <summary>
        /// Each callback receives this card and is null-checked before it is invoked, so unset
        /// handlers are skipped.
        /// </summary>
        public Action<PokerCard> OnCardBackPressAction;
        public Action<PokerCard> OnCardSelectedAction;
        public Action<PokerCard> OnCardReleaseAction;
        public Action<PokerCard> OnCardDoubleClickAction;

        /// <summary>
        /// Guards BackToOpen(time, delay), so a second call made while that flip is still running
        /// returns without effect.
        /// </summary>
        private bool backtoopen;
        
        /// <summary>
        /// 移动速度,时间转化
        /// </summary>
        public static float TurnSpeed = 12;

        /// <summary>
        /// 移动速度
        /// </summary>
        public static float MoveSpeedValue = 20;

        public static int CollectDepth = 300;
        /// <summary>
        /// Guards Shake against starting again until its last tween completes.
        /// </summary>
        private bool shakeornot;

        #region Initialize

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="cardSuit">Card suit.</param>
        /// <param name="cardNumber">Card number.</param>

        public void Initialize(Suit cardSuit, int cardNumber) {

            // Initialize expects child 0 to be Content, holding the shadow at index 0 and the face
            // background at index 1, and child 1 to be the back image. Other methods reach these
            // references without null checks.
            mTransform = gameObject.transform;
            // Names the object after suit and number, for example Heart and 5 give "Heart5".
            name = cardSuit.ToString() + cardNumber;
            mTransform.localScale = Data.GameConfig.CardCommonScale;
            CardScaleEff = mTransform.GetComponent<ScaleEff>();
            CardScaleEff.Init(0.8f, 0.7f, 0.2f, false);
            ScaleSpecial = mTransform.GetComponent<ScaleSpecial>();
            ScaleSpecial.localScale = Data.GameConfig.CardCommonScale;
            
            Content = mTransform.GetChild(0);
            CardShadowTransform = Content.GetChild(0);
            CardBgTransform = Content.GetChild(1);
            CardBgBoxCollider2D = CardBgTransform.GetComponent<Button_Press>();
            CardBgSprite = CardBgTransform.GetComponent<Image>();

            Transform card_back = mTransform.GetChild(1);
            CardBackSprite = card_back.GetComponent<Image>();
            CardBackBoxCollider2D = card_back.GetComponent<Button>();
            
            DragAndDropController = CardBgTransform.GetComponent<PokerCardDrag>();
            // Gives the drag controller a link back to this card.
            DragAndDropController.PokerCard = this;

            CardSuit = cardSuit;
            CardNumber = cardNumber;
            // Both sprite refreshes read CardSuit, CardNumber and the settings, so they run after
            // those fields are assigned.
            RefreshCardFace();
            RefreshCardBack();
            SetActiveFront(false);
            SetShadowShow(false);
            
            
            
            // Forces the face-down state even if the component held other state before.
            isBack = true;
            
            // TargetPosition takes the current local position first, so the CurentPosition setter
            // writes back the same value and the card does not move.
            TargetPosition = mTransform.localPosition;
            CurentPosition = TargetPosition;
            // Because isBack is true here, the setter keeps the shadow hidden.
            CardColumn = -2;
        }

        /// <summary>
        /// The CardFace setting indexes both the sprite prefix and the folder. The name is
        /// "{head}_{letter}{number}", so Heart 12 gives "{head}_h12". A suit outside the four cases
        /// leaves both the sprite and CardColor unchanged. It can be called again after the setting
        /// changes.
        /// </summary>
        public void RefreshCardFace() {
            string head = Config.CardFaceHead[Data.CommonSetting.Instance.CardFace];
            string dir = Config.CardDir[Data.CommonSetting.Instance.CardFace];
            switch (CardSuit) {
                case Suit.Spade:
                    CardColor = "Black";
                    CardBgSprite.sprite = Util.Res.SpriteGet(dir, string.Format("{0}_s{1}",head, CardNumber));
                    break;
                case Suit.Heart:
                    CardColor = "Red";
                    CardBgSprite.sprite = Util.Res.SpriteGet(dir, string.Format("{0}_h{1}", head, CardNumber));
                    break;
                case Suit.Club:
                    CardColor = "Black";
                    CardBgSprite.sprite = Util.Res.SpriteGet(dir, string.Format("{0}_c{1}", head, CardNumber));
                    break;
                case Suit.Diamond:
                    CardColor = "Red";
                    CardBgSprite.sprite = Util.Res.SpriteGet(dir, string.Format("{0}_d{1}", head, CardNumber));
                    break;
            }
        }

        public void RefreshCardBack() {
            // The CardBack setting value is appended to "bg_cardback_" and loaded from the
            // "GameScreen" folder.
            CardBackSprite.sprite = Util.Res.SpriteGet("GameScreen", "bg_cardback_" + Data.CommonSetting.Instance.CardBack);
        }

        #endregion

        #region 改变父节点和子节点

        /// <summary>
        /// 改变父节点和子节点
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="site">Site.</param>
        public void SetParent(Transform parent, SiblingSite site = SiblingSite.NotSite) {
            // The one-argument SetParent keeps the world position, so the card stays in place on
            // screen while its local coordinates change. NotSite leaves the sibling order as Unity
            // sets it on reparenting.
            mTransform.SetParent(parent);
            if (site == SiblingSite.First) {
                mTransform.SetAsFirstSibling();
            }
            else if (site == SiblingSite.Last) {
                mTransform.SetAsLastSibling();
            }
        }

        #endregion

        /// <summary>
        /// 设定缩放
        /// </summary>
        /// <param name="scale">Scale.</param>
        public void SetISSelectedScale(Vector3 scale) {
            // Face-down cards ignore the call.
            if (!isBack) {
                mTransform.localScale = scale;
            }
        }

        public void SetCardBack() {
        }

        /// <summary>
        /// 正面元素是否可见, 背景与元素
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveFront(bool isActive) {
            // The face background and the back are always set opposite to each other. The shadow
            // is left alone.
            CardBgTransform.gameObject.SetActive(isActive);
            CardBackSprite.gameObject.SetActive(!isActive);
        }

        /// <summary>
        /// 阴影
        /// </summary>
        /// <param name="show"></param>
        public void SetShadowShow(bool show) {
            // SetActive is called only when the state actually changes.
            if (CardShadowTransform.gameObject.activeSelf != show) {
                CardShadowTransform.gameObject.SetActive(show);
            }
        }

        /// <summary>
        /// 设置卡默认状态下缩放效果
        /// </summary>
        /// <param name="iseffect">If set to <c>true</c> iseffect.</param>
        public void SetScaleEffect(bool iseffect) {
            // Disabling the effect snaps the card back to the common scale. While the effect is
            // enabled, Update returns early.
            if (iseffect) {
                CardScaleEff.enabled = true;
            }
            else {
                CardScaleEff.enabled = false;
                mTransform.localScale = Data.GameConfig.CardCommonScale;
            }
        }

        public void SetDoScale(bool iseffect) {
            isDoScale = iseffect;
            // Selecting tweens to CardSelectScale over 0.2 s. Deselecting snaps straight to the
            // common scale.
            if (iseffect) {
                transform.DOScale(Data.GameConfig.CardSelectScale, 0.2f).SetUpdate(true);
            }
            else {
                mTransform.localScale = Data.GameConfig.CardCommonScale;
            }
        }

        /// <summary>
        /// 发牌
        /// </summary>
        /// <param name="targetPos">Target position.</param>
        /// <param name="delay">Delay.</param>
        public float DealCard(Vector3 targetPos, float delay, bool opencard, int depth, PokerCard card) {
            // Uses a fixed 0.2 s travel time and returns a constant 0.03, not the tween length.
            float time = 0.2f;
            DealCard(targetPos, time, delay, depth, opencard, card);
            return 0.03f;
        }

        /// <summary>
        /// 发牌
        /// </summary>
        /// <param name="targetPos">Target position.</param>
        /// <param name="time">Time.</param>
        /// <param name="delay">Delay.</param>
        public void DealCard(Vector3 targetPos, float time, float delay, int depth, bool opencard, PokerCard card) {
            // A linear move after the delay. When it starts, it makes both this card and the given
            // card visible through their CanvasGroups. When it completes, it records depth and
            // position, resets Content's scale and reparents into
            // DealAreaStorageTransforms[CardColumn], so CardColumn must be a valid index by then.
            mTransform.DOLocalMove(targetPos, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnStart(() => {
                    RenderCard(true);
                    card.RenderCard(true);
                })
                .OnComplete(() => {
                    
                    CurrentDepth = depth;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;
                    Content.localScale = Vector3.one;
                    ScaleSpecial.SetScaleToScale();
                    mTransform.SetParent(NewGamePage.Instance.DealAreaStorageTransforms[CardColumn]);
                });
            // The flip starts when the move ends. For example, with delay 0.3 and time 0.2 the
            // back shrinks from 0.5 to 0.6 s and the face widens from 0.6 to 0.7 s.
            if (opencard) {
                BackToOpen(0.1f, delay + time);
            }
        }

        /// <summary>
        /// 变换为正面
        /// </summary>
        /// <param name="time">Time.</param>
        /// <param name="delay">Delay.</param>
        public void BackToOpen(float time, float delay) {
            // The isBack field is cleared at once, so SetISSelectedScale and the CardColumn setter
            // treat the card as face up before the flip is visible.
            if (backtoopen) return;
            backtoopen = true;

            isBack = false;

            // The back narrows to zero width. On completion, IsBack shows the face, which is then
            // set to zero width so the next tween can widen it. The back's scale is reset for
            // later flips, and the shadow appears.
            CardBackSprite.transform.DOScaleX(0, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnComplete(() => {
                    IsBack = false;
                    Content.localScale = new Vector3(0, 1, 1);
                    CardBackSprite.gameObject.SetActive(false);
                    CardBackSprite.transform.localScale = Vector3.one;
                    SetShadowShow(true);
                });
            // Starts exactly as the back finishes shrinking, so the two halves play one after the
            // other.
            Content.DOScaleX(1, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay + time)
                .SetUpdate(true)
                .OnComplete((() => {
                    backtoopen = false;
                }));
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="targetPos">Target position.</param>
        /// <param name="index">Index.</param>
        /// <param name="time">Time.</param>
        /// <param name="delay">Delay.</param>
        public void MoveTo(Vector3 targetPos, int depth = -1000, float time = 0.15f, float delay = 0f, bool resetParent = false, int index = -1) {
            // DOKill(true) completes any tween still running on the transform, so its OnComplete
            // runs and the card lands at its earlier target before this move starts. Tweens on
            // Content or the back image are not affected.
            mTransform.DOKill(true);
            // The face button is disabled during the move and restored to its earlier state, so an
            // already disabled button stays disabled.
            var tapEnabled = CardBgBoxCollider2D.enabled;
            CardBgBoxCollider2D.enabled = false;
            mTransform.DOLocalMove(targetPos, time)
                .SetUpdate(true)
                .SetDelay(delay)
                .SetEase(Ease.OutQuad)
                .OnComplete(() => {
                    CardBgBoxCollider2D.enabled = tapEnabled;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;
                    ScaleSpecial.SetScaleToScale();
                    // -1000 is the default and means "keep the current depth".
                    if (depth != -1000) {
                        CurrentDepth = depth;
                    }
                    // Reparenting follows CardColumn as it is when the move ends. For example,
                    // column 9 goes under CollectAreaStorageTransforms[2]. Values outside -2 to 10
                    // leave the parent unchanged, and index only reorders inside a deal column.
                    if (resetParent) {
                        if (CardColumn == -2) {
                            mTransform.SetParent(NewGamePage.Instance.WashCardsStorageTransform);
                        }
                        else if (CardColumn == -1) {
                            mTransform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
                        }
                        else if (CardColumn > -1 && CardColumn < 7) {
                            mTransform.SetParent(NewGamePage.Instance.DealAreaStorageTransforms[CardColumn]);
                            if (index != -1) {
                                mTransform.SetSiblingIndex(index);
                            }
                        }
                        else if (CardColumn >= 7 && CardColumn < 11) {
                            mTransform.SetParent(NewGamePage.Instance.CollectAreaStorageTransforms[CardColumn - 7]);
                        }
                    }
                });
        }

        /// <summary>
        /// 背面变换到正面 配合MoveTo使用
        /// </summary>
        public void BackToOpen(Vector3 targetPos, int depth, float time = 0.2f, float delay = 0f, Action callback = null) {
            // This overload has no backtoopen guard. The move and the back's shrink run together.
            // When the move completes, the face is shown at zero width, and it widens over 0.15 s
            // from delay + time. With defaults, the callback fires 0.35 s after the call.
            isBack = false;
            mTransform.DOLocalMove(targetPos, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnComplete(() => {
                    IsBack = false;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;
                    Content.localScale = new Vector3(0, 1, 1);
                });
            CardBackSprite.transform.DOScaleX(0, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnComplete(() => {
                    CardBackSprite.gameObject.SetActive(false);
                    CardBackSprite.transform.localScale = Vector3.one;
                });
            Content.DOScaleX(1, 0.15f)
                .SetEase(Ease.Linear)
                .SetDelay(delay + time)
                .SetUpdate(true)
                .OnComplete(() => {
                    CurrentDepth = depth;
                    ScaleSpecial.SetScaleToScale();
                    if (callback != null)
                        callback();
                });
        }

        public void BackToOpen() {
            IsBack = false;
        }

        /// <summary>
        /// 正面变换到背面
        /// </summary>
        /// <param name="targetPos"> 目标位置 </param>
        /// <param name="depth"> 层级  </param>
        /// <param name="time"> 动画时间 </param>
        /// <param name="delay"> 动画延迟 </param>
        /// <param name="callback"> 动画回掉 </param>
        /// <param name="resetParent"></param>
        public void OpenToBack(Vector3 targetPos, int depth, float time = 0.1f, float delay = 0f, Action callback = null, bool resetParent = false) {
            // The move and the face's shrink run together. When the move completes, the card turns
            // face down with the back at zero width, and the back widens from delay + time. The
            // reparent and the callback come last, 0.2 s after the delay with default time.
            mTransform.DOLocalMove(targetPos, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnComplete(() => {
                    IsBack = true;
                    CurrentDepth = depth;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;
                    CardBackSprite.transform.localScale = new Vector3(0, 1, 1);
                });
            Content.DOScaleX(0, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnComplete(() => {
                    Content.localScale = Vector3.one;
                });
            CardBackSprite.transform.DOScaleX(1, time)
                .SetEase(Ease.Linear)
                .SetDelay(delay + time)
                .SetUpdate(true)
                .OnComplete(() => {
                    ScaleSpecial.SetScaleToScale();
                    // Reparenting uses the same column-to-transform mapping as MoveTo, without the
                    // sibling index.
                    if (resetParent) {
                        if (CardColumn == -2) {
                            mTransform.SetParent(NewGamePage.Instance.WashCardsStorageTransform);
                        }
                        else if(CardColumn == -1){
                            mTransform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
                        }
                        else if (CardColumn > -1 && CardColumn < 7) {
                            mTransform.SetParent(NewGamePage.Instance.DealAreaStorageTransforms[CardColumn]);    
                        }
                        else if(CardColumn >= 7 && CardColumn < 11) {
                            mTransform.SetParent(NewGamePage.Instance.CollectAreaStorageTransforms[CardColumn - 7]);   
                        }
                    }
                    if (callback != null)
                        callback();
                });
        }

        /// <summary>
        /// 正面到反面动画
        /// </summary>
        public void OpenToBack(float time = 0.1f, float delay = 0f) {
            // The face shrinks over 0.08 s, then the back widens over the next 0.08 s. About 0.16
            // s after the delay, the card counts as face down and the back button is disabled.
            // Content is also re-enabled at full scale, ready for the next flip.
            Content.DOScaleX(0, 0.08f)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetUpdate(true)
                .OnComplete(() => {
                    // The back is shown at zero width once the face has shrunk, so its tween
                    // widens it from nothing.
                    CardBackSprite.gameObject.SetActive(true);
                    CardBackSprite.transform.localScale = new Vector3(0, 1, 1);
                });
            CardBackSprite.transform.DOScaleX(1, 0.08f)
                .SetEase(Ease.Linear)
                .SetDelay(delay + 0.08f)
                .SetUpdate(true)
                .OnComplete(() => {
                    ScaleSpecial.SetScaleToScale();
                    IsBack = true;
                    CardBackBoxCollider2D.enabled = false;
                    Content.gameObject.SetActive(true);
                    Content.localScale = Vector3.one;
                });
        }

        /// <summary>
        /// 抖动
        /// </summary>
        public void Shake() {
            // Four 0.05 s tweens swing the card 10 units right, left and right of its starting x,
            // then return it, taking 0.2 s in all. These tweens lack SetUpdate(true), so unlike
            // the others they follow Time.timeScale. The final callback snaps the exact saved
            // position and releases the guard.
            if (shakeornot) return;
            shakeornot = true;
            float delay = 0;
            var localpos = mTransform.localPosition;
            mTransform.DOLocalMoveX(localpos.x + 10, 0.05f).SetDelay(delay);
            mTransform.DOLocalMoveX(localpos.x - 10, 0.05f).SetDelay(0.05f + delay);
            mTransform.DOLocalMoveX(localpos.x + 10, 0.05f).SetDelay(0.1f + delay);
            mTransform.DOLocalMoveX(localpos.x, 0.05f).SetDelay(0.15f + delay).OnComplete(() => {
                mTransform.localPosition = localpos;
                shakeornot = false;
            });
        }

        /// <summary>
        /// Double-click state for OnClick: whether a first click is pending, and its real time.
        /// </summary>
        private bool clickReady;
        private float clickTime;

        public Image cardEffect;

        /// <summary>
        /// Turns this object into a short-lived hint marker. It needs the button and sprite
        /// references to be assigned already, and it creates mTransform if Initialize never ran.
        /// </summary>
        public void HintInit(Transform parent, Vector3 localPos, Vector3 scale, bool first = true) {
            if (mTransform == null) {
                mTransform = gameObject.transform;
            }
            mTransform.SetParent(parent);
            mTransform.localPosition = localPos;
            mTransform.localScale = scale;
            cardEffect = gameObject.AddComponent<Image>();
            if (first) {
                // first picks "cardEffect"; otherwise "cardEffect_empty" is used.
                cardEffect.sprite = Util.Res.SpriteGet("GameScreen", "cardEffect");
            }
            else {
                cardEffect.sprite = Util.Res.SpriteGet("GameScreen", "cardEffect_empty");
            }
            cardEffect.SetNativeSize();
            cardEffect.raycastTarget = false;
            // White minus full alpha gives (1, 1, 1, 0), so the image starts invisible and
            // HintShow fades it in.
            cardEffect.color = Color.white - new Color(0, 0, 0, 1f);
            // Switches off buttons and raycasts on both sides so the marker never catches clicks
            // meant for real cards.
            CardBackBoxCollider2D.enabled = false;
            CardBackBoxCollider2D.image.raycastTarget = false;
            CardBgBoxCollider2D.enabled = false;
            CardBgSprite.raycastTarget = false;
        }

        /// <summary>
        /// Fades in over 0.4 s, and the move starts 0.3 s after the delay. Destruction is fixed at
        /// 1 s. With the default 0.5 s time and no delay, the move ends at 0.8 s; with a delay of
        /// 0.5 s, the object is gone before the move ends.
        /// </summary>
        public void HintShow(Vector3 targetPos, float time = 0.5f, float delay = 0f) {
            cardEffect.DOFade(1, 0.4f).SetUpdate(true);
            mTransform.DOLocalMove(targetPos, time)
                .SetEase(Ease.OutQuad)
                .SetDelay(delay + 0.3f)
                .SetUpdate(true);
            Destroy(gameObject, 1f);
        }

        #region 回调

        public void OnCardbackPressed() {

            if (OnCardBackPressAction != null)
                OnCardBackPressAction(this);
        }

        /// <summary>
        /// 触发选择，弹起
        /// </summary>
        public void OnSelected() {
            // The selection is written to NewGamePage before the callback runs, so the handler can
            // read it.
            if (IsInGamePool) {
                NewGamePage.Instance.SelectedCardColumn = CardColumn;
                NewGamePage.Instance.SelectedCardIndex = CardIndex;
                NewGamePage.Instance.SelectedCardTransform = mTransform;
            }
            if (OnCardSelectedAction != null)
                OnCardSelectedAction(this);
        }

        /// <summary>
        /// 触发拖拽
        /// </summary>
        public void OnDrag() {
        }

        public void OnDragOut() {
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void OnReleased() {
            
        }

        /// <summary>
        /// A click on the card is reported to the game through OnCardReleaseAction.
        /// </summary>
        public void OnCardClick() {
            if (OnCardReleaseAction != null) {
                OnCardReleaseAction(this);
            }
        }

        /// <summary>
        /// The first click arms the detector. The second always disarms it and fires the action
        /// only within 0.3 s of real time. For example, clicks at 1.0 and 1.25 fire, but 1.0 and
        /// 1.5 do not, and a click at 1.6 then arms again.
        /// </summary>
        public void OnClick() {
            if (!clickReady) {
                clickReady = true;
                clickTime = Time.realtimeSinceStartup;
            }
            else {
                clickReady = false;
                if (Time.realtimeSinceStartup - clickTime <= 0.3f) {
                    if (OnCardDoubleClickAction != null)
                        OnCardDoubleClickAction(this);
                }
            }
        }

        public void OnDoubleClick() {
        }

        #endregion
        
        /// <summary>
        /// Does nothing while the scale effect or the select scale is active. Otherwise it adds
        /// scaled frame time to delayForward until it reaches TimeForward.
        /// </summary>
        public void Update() {
            if (CardScaleEff.enabled || isDoScale) return;

            if (delayForward < TimeForward) {
                delayForward += Time.deltaTime;
                return;
            }
        }

        public CanvasGroup canvasGroup;

        /// <summary>
        /// canvasGroup is not assigned anywhere in this class, so it must be set on the component
        /// before DealCard or RenderCard runs.
        /// </summary>
        public void RenderCard(bool show) {
            if (show) {
                canvasGroup.alpha = 1;
            }
            else {
                canvasGroup.alpha = 0;
            }
        }
    }
}
