/// <summary>
/// Fixed catalog of cross-promotion entries, each an AEAd carrying an id, a display name, a
/// description, an icon name and one store link per platform. The two arrays are readonly
/// references, but their elements and every AEAd field can still be changed at runtime.
/// </summary>
public class MoreGameConfig
{
    /// <summary>
    /// Ids 0 to 4 equal each entry's position in this array.
    /// </summary>
    public static readonly AEAd[] MoreGameAds = new AEAd[]
    {
        new AEAd()
        {
            Id = 0,
            Name = "Spider Solitaire",
            Desc = "Spider Solitaire",
            Icon = "icon_spider",
            LinkAndroid = "https://app.appsflyer.com/com.card.games.spider.solitaire?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1236641833?pid=solitaireclassic",
            LinkWP = string.Empty,
        },
        new AEAd()
        {
            Id = 1,
            Name = "Sudoku",
            Desc = "Sudoku",
            Icon = "icon_sudoku",
            LinkAndroid = "https://app.appsflyer.com/com.free.puzzle.games.sudoku?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1247362774?pid=solitaireclassic",
            LinkWP = "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115",
        },
        new AEAd()
        {
            Id = 2,
            Name = "Blackjack Classic",
            Desc = "Blackjack Classic",
            Icon = "icon_blackjack_black",
            LinkAndroid = "https://app.appsflyer.com/com.card.games.blackjack?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1246604307?pid=solitaireclassic",
            LinkWP = "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115",
        },
        new AEAd()
        {
            Id = 3,
            Name = "Chess",
            Desc = "Chess - Strategy Board Game",
            Icon = "icon_chess",
            LinkAndroid = "https://app.appsflyer.com/com.board.games.chess?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1246604307?pid=solitaireclassic",
            LinkWP = "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115",
        },
        new AEAd()
        {
            Id = 4,
            Name = "Dominos",
            Desc = "Dominos - Classic Board Games",
            Icon = "icon_domino",
            LinkAndroid = "https://app.appsflyer.com/com.board.games.domino?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1246604307?pid=solitaireclassic",
            LinkWP = "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115",
        }
    };

    /// <summary>
    /// Both entries carry Id 1, so Id does not tell them apart here; Name, with its "Recommend_"
    /// prefix, does.
    /// </summary>
    public static readonly AEAd[] RecommendGames = new AEAd[]
    {
        new AEAd()
        {
            Id = 1,
            Name = "Recommend_Spider",
            Desc = "Spider Solitaire",
            Icon = "icon_spider",
            LinkAndroid = "https://app.appsflyer.com/com.card.games.spider.solitaire?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1236641833?pid=solitaireclassic",
            LinkWP = "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115",
        },
        new AEAd()
        {
            Id = 1,
            Name = "Recommend_Sudoku",
            Desc = "Sudoku",
            Icon = "icon_sudoku",
            LinkAndroid = "https://app.appsflyer.com/com.free.puzzle.games.sudoku?pid=solitaireclassic",
            LinkiOS = "https://app.appsflyer.com/id1247362774?pid=solitaireclassic",
            LinkWP = "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115",
        }
    };
}

/// <summary>
/// Plain data holder with public fields and no validation; any link may be an empty string.
/// </summary>
public class AEAd
{
    public int Id;
    public string Name;
    public string Desc;
    public string Icon;
    public string LinkAndroid;
    public string LinkiOS;
    public string LinkWP;
}
