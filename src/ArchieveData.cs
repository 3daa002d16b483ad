/*
 * Holds the fixed achievement table as a static array of ArchieveItem entries, and defines
 * ArchieveItem, whose XmlAttribute fields describe one achievement: the event kind it counts
 * (Type), the target count (Value) and optional filters and flags. ArchieveManager takes this
 * array at start-up and keeps per-player progress in lists that line up with it by position, so
 * each entry's Index matches its array slot.
 */
using System;
using System.Xml.Serialization;
public class ArchieveData
{
    /// <summary>
    /// Order matters because saved progress, unlock flags and daily dates are looked up by array
    /// position, and InitArchieve only appends zeroed slots when the array grows; new achievements
    /// belong at the end, since inserting or reordering would attach old progress to the wrong
    /// entry.
    /// </summary>
    static public ArchieveItem[] ArchieveItems = new ArchieveItem[]{
        new ArchieveItem(){//累積勝利10場
            // Index mirrors the array slot, 0 to 12 here; GetBadgeImage turns an index i into the
            // sprite name i + 1.
            Index = 0,
            Type = 0,
            Value = 10
        },
        new ArchieveItem(){//連續勝利5場
            Index = 1,
            Type = 0,
            Value = 5,
            WinInRow = true
        },
        new ArchieveItem(){//用3枚翻牌累積贏得10場
            Index = 2,
            Type = 0,
            Value = 10,
            ScoreMode = 2,
            GameMode = 1,
            DrawMode = 3
        },
        new ArchieveItem(){//用1枚翻牌累積贏得10場
            Index = 3,
            Type = 0,
            Value = 10,
            ScoreMode = 2,
            GameMode = 1,
            DrawMode = 1
        },
        new ArchieveItem(){
            Index = 4,
            Type = 0,
            Value = 3,
            ScoreMode = 3
        },
        new ArchieveItem(){//獲得1枚銅獎牌
            Index = 5,
            Type = 1,
            Value = 1,
            TrophyType = 1
        },
        new ArchieveItem(){//獲得1枚銀獎牌
            Index = 6,
            Type = 1,
            Value = 1,
            TrophyType = 2
        },
        new ArchieveItem(){//獲得1枚金獎牌
            Index = 7,
            Type = 1,
            Value = 1,
            TrophyType = 3
        },
        new ArchieveItem(){//達成任務獎勵累積次數5次
            Index = 8,
            Type = 2,
            Value = 5
        },
        new ArchieveItem(){//達成任務獎勵累積次數10次
            Index = 9,
            Type = 2,
            Value = 10
        },
        new ArchieveItem(){
            Index = 10,
            Type = 0,
            Value = 5,
            GameMode = 3,
            DateInRow = true
        },
        new ArchieveItem(){//在30天內挑戰21次
            Index = 11,
            Type = 0,
            Value = 21,
            GameMode = 3,
            Daily = true
        },
        new ArchieveItem(){//在60天內挑戰42次
            Index = 12,
            Type = 0,
            Value = 42,
            GameMode = 3,
            Daily = true
        }
    };
}

/// <summary>
/// 成就
/// </summary>
public class ArchieveItem
{
    // 成就編號
    // Config->ArchieveManager->ArchieveItemArr裡面對應的Index
    [XmlAttribute]
    public int Index;

    /// <summary>
    /// EX:
    /// 0: 事件, 在贏過的局數裡, 只要此事件發生就累積
    /// </summary>
    [XmlAttribute]
    public int Type;

    /// <summary>
    /// 成就數量 or 最小數量
    /// EX: 連續3局/5局
    /// </summary>
    [XmlAttribute]
    public int Value;

    /// <summary>
    /// EX:
    /// 連續天數 or 日常成就
    /// </summary>
    [XmlAttribute]
    public bool Daily;

    /// <summary>
    /// EX:
    /// 連續累積數量?
    /// </summary>
    [XmlAttribute]
    public bool WinInRow;

    /// <summary>
    /// EX:
    /// 是否有日期依序要求
    /// </summary>
    [XmlAttribute]
    public bool DateInRow;

    /// <summary>
    /// EX:
    /// 有條件, 需要某個遊戲牌開
    /// </summary>
    [XmlAttribute]
    public int GameMode;

    /// <summary>
    /// EX:
    /// 有條件, 需要某個分數檔位
    /// </summary>
    [XmlAttribute]
    public int ScoreMode;

    /// <summary>
    /// EX:
    /// 有條件, 需要翻幾張牌
    /// </summary>
    [XmlAttribute]
    public int DrawMode;

    /// <summary>
    /// EX:
    /// 有條件, 需要哪種獎盃的獎牌
    /// </summary>
    [XmlAttribute]
    public int TrophyType;

    // 建構子設置預設值
    public ArchieveItem()
    {
        Daily = false;
        WinInRow = false;
        DateInRow = false;
        // -1 means no filter: CheckEventData compares GameMode, ScoreMode and DrawMode with the
        // win event only when they differ from -1, so an entry that sets none of them, such as
        // entry 0, counts every qualifying event of its Type.
        GameMode = -1;
        ScoreMode = -1;
        DrawMode = -1;
        TrophyType = -1;
    }

}
