namespace Solnetro;

/// <summary>
/// gives list of holidays
/// </summary>
public enum HolidayType
{
    /// <summary>
    /// No holiday
    /// </summary>
    None,

    /// <summary>
    /// Neujahrsfeiertag (1. Januar)
    /// </summary>
    NewYear,

    /// <summary>
    /// Tag der Arbeit (1. Mai)
    /// </summary>
    DayOfWork,

    /// <summary>
    /// Mariä Himmelfahrt (15. August)
    /// </summary>
    AssumptionDay,

    /// <summary>
    /// Tag der deutschen Einheit (3. Oktober)
    /// </summary>
    DayOfGermanUnion,

    /// <summary>
    /// Allerheiligen (1. November)
    /// </summary>
    AllSaintsDay,

    /// <summary>
    /// 1. Weihnachtsfeiertag (25. Dezember)
    /// </summary>
    ChristmasDay1,

    /// <summary>
    /// 2. Weihnachtsfeiertag (26. Dezember)
    /// </summary>
    ChristmasDay2,

    /// <summary>
    /// Karfreitag
    /// </summary>
    GoodFriday,

    /// <summary>
    /// Ostersonntag
    /// </summary>
    EasterSunday,

    /// <summary>
    /// Ostermontag
    /// </summary>
    EasterMonday,

    /// <summary>
    /// Christi Himmelfahrt
    /// </summary>
    AscensionDay,

    /// <summary>
    /// Pfingstsonntag
    /// </summary>
    Whitsunday,

    /// <summary>
    /// Pfingstmontag
    /// </summary>
    Whitmonday,

    /// <summary>
    /// Fronleichnam
    /// </summary>
    CorpusChristiDay,
}
