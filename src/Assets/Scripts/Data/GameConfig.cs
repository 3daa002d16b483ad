/*
 * Shared constants and static values for the game: version, a gravity constant, card scales, a
 * background color palette, grid size, daily-challenge colors, horizontal and vertical
 * disappear-rate ranges, coin costs of items and a daily-challenge score bonus. The const members
 * are fixed at compile time, while the static fields are mutable and shared by every user.
 */
using UnityEngine;

namespace Assets.Scripts.Data
{
    public class GameConfig
    {
        public const string Version = "1.0.1";
        public const float G = -2200;
        /// <summary>
        /// These static Vector3 and Color fields are not readonly, so an assignment anywhere
        /// changes them for all callers.
        /// </summary>
        public static Vector3 CardCommonScale = new Vector3(1f, 1f, 1f);
        public static Vector3 CardSelectScale = new Vector3(1.1f, 1.1f, 1);
        /// <summary>
        /// The two-argument Vector3 constructor sets z to 0, unlike the other two scales whose z is
        /// 1.
        /// </summary>
        public static Vector3 CardCollectScale = new Vector3(1f, 1f);

        /// <summary>
        /// Six colors with components in the 0 to 1 range, so valid indices are 0 to 5.
        /// </summary>
        public static Color[] BackgroundColor = new[]
        {
            new Color(0.039215688f,0.4f,0.6039216f,1), //蓝色 
            new Color(0.11372549f,0.6117647f,0.6039216f,1), //淡绿色
            new Color(0.0627451f,0.6039216f,0.2f,1), //绿色
            new Color(0.5137255f,0.61960787f,0.22745098f,1), //黄绿色
            new Color(0.5137255f,0.47058824f,0.101960786f,1),//黄色
            new Color(0.6117647f,0.15294118f,0.15294118f,1)//红色
        };

        public const int ROW = 10;
        public const int COLUMN = 10;
        public const int WIDTH = 48;
        public const int HEIGHT = 48;

        public static Color DailyChallengeNotCompleteColor = new Color(0.14901961f, 0.35686275f, 0.5647059f, 1);
        public static Color DailyChallengeNotReachColor = new Color(0.28627452f, 0.4f, 0.27450982f, 1);


        /// <summary>
        /// Each pair gives a range, and every MIN value here is below its MAX.
        /// </summary>
        public const float DISAPPEAR_RATE_H_MIN = 0.9f;
        public const float DISAPPEAR_RATE_H_MAX = 1.3f;
        public const float DISAPPEAR_RATE_V_MIN = 0.9f;
        public const float DISAPPEAR_RATE_V_MAX = 1.4f;
        /// <summary>
        /// 炸弹道具 
        /// </summary>
        public const int COIN_BOMB = 5;
        /// <summary>
        /// 撤销
        /// </summary>
        public const int COIN_UNDO = 10;
        /// <summary>
        /// 复活道具
        /// </summary>
        public const int COIN_SAVEME = 100;

        /// <summary>
        /// 每日挑战奖励分数
        /// </summary>
        public const int SCORE_BONUS = 2000;
    }
}
