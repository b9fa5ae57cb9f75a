/// <summary>
/// 國家 (國旗圖示的編號即列舉值; 伺服器以名稱字串 (ISO 3166-1 二碼) 傳遞)
/// </summary>
public enum CountryType
{
    /// <summary>
    /// 未設定國家 (以遊戲圖示當國旗)
    /// </summary>
    CASINO = 0,
    TW,     // Taiwan
    HK,     // Hong Kong
    MO,     // Macau
    CN,     // China
    JP,     // Japan
    KR,     // South Korea
    SG,     // Singapore
    MY,     // Malaysia
    TH,     // Thailand
    VN,     // Vietnam
    PH,     // Philippines
    ID,     // Indonesia
    MM,     // Myanmar
    KH,     // Cambodia
    LA,     // Laos
    BN,     // Brunei
    MN,     // Mongolia
    IN,     // India
    PK,     // Pakistan
    BD,     // Bangladesh
    LK,     // Sri Lanka
    NP,     // Nepal
    AU,     // Australia
    NZ,     // New Zealand
    US,     // United States
    CA,     // Canada
    MX,     // Mexico
    BR,     // Brazil
    AR,     // Argentina
    CL,     // Chile
    CO,     // Colombia
    PE,     // Peru
    VE,     // Venezuela
    GB,     // United Kingdom
    IE,     // Ireland
    FR,     // France
    DE,     // Germany
    IT,     // Italy
    ES,     // Spain
    PT,     // Portugal
    NL,     // Netherlands
    BE,     // Belgium
    LU,     // Luxembourg
    CH,     // Switzerland
    AT,     // Austria
    DK,     // Denmark
    SE,     // Sweden
    NO,     // Norway
    FI,     // Finland
    IS,     // Iceland
    PL,     // Poland
    CZ,     // Czech Republic
    SK,     // Slovakia
    HU,     // Hungary
    RO,     // Romania
    BG,     // Bulgaria
    GR,     // Greece
    TR,     // Turkey
    RU,     // Russia
    UA,     // Ukraine
    IL,     // Israel
    AE,     // United Arab Emirates
    SA,     // Saudi Arabia
    QA,     // Qatar
    KW,     // Kuwait
    EG,     // Egypt
    ZA,     // South Africa
    NG,     // Nigeria
    KE,     // Kenya
    MA,     // Morocco
}
