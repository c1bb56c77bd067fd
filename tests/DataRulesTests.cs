/*
 * Checks the data layer without a battle: splitting CSV rows, agreement between the two language
 * tables, PropertiesReader's parsing under a culture that uses commas for decimals, and a random
 * pick that must finish. The assembly attribute turns off parallel runs for every test class in
 * this assembly. This matters because tests here and elsewhere change shared state, such as
 * CultureInfo.CurrentCulture, the singletons and the event registrations.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules every data table rests on.</summary>
public class DataRulesTests
{
    [Fact]
    public void GetRowKeepsAQuotedCellWithCommasWhole()
    {
        // A quoted cell keeps its commas, a doubled quote inside it becomes one quote, and two
        // commas in a row give an empty cell.
        string[] row = CSVFileHelper.GetRow("1,\"7,8,9\",\"say \"\"hi\"\"\",,end");

        Assert.Equal(new[] { "1", "7,8,9", "say \"hi\"", "", "end" }, row);
    }

    [Fact]
    public void BothLanguagesHoldTheSameRowsAndNumbers()
    {
        Dictionary<string, Dictionary<int, Dictionary<string, string>>> chinese = Singleton<GameDateLoad>.Instance.LoadLanguage(gLanguageType.Chinese);
        Dictionary<string, Dictionary<int, Dictionary<string, string>>> english = Singleton<GameDateLoad>.Instance.LoadLanguage(gLanguageType.English);

        // Both languages must have the same 14 tables with the same row ids. Only cells that parse
        // as numbers must match, so translated text may differ.
        Assert.Equal(14, chinese.Count);
        Assert.Equal(chinese.Keys, english.Keys);
        foreach (string table in chinese.Keys)
        {
            Assert.Equal(chinese[table].Keys, english[table].Keys);
            foreach (int id in chinese[table].Keys)
            {
                foreach (KeyValuePair<string, string> cell in chinese[table][id])
                {
                    if (double.TryParse(cell.Value, out double number))
                    {
                        Assert.Equal(number, double.Parse(english[table][id][cell.Key]));
                    }
                }
            }
        }
    }

    [Fact]
    public void ReaderTurnsCellsIntoListsPairsAndOptionalRows()
    {
        PropertiesReader reader = new PropertiesReader(Singleton<GameDateLoad>.Instance.LoadLanguage(gLanguageType.English));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The current culture is switched to one that reads a comma as the decimal point and a
        // period as the group separator, so a culture-sensitive parse of "0.5" would come out
        // wrong. The finally block puts the old culture back even if a read throws, so later tests
        // do not inherit it.
        CultureInfo commaDecimals = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        commaDecimals.NumberFormat.NumberDecimalSeparator = ",";
        commaDecimals.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = commaDecimals;
        EquipmentProperties cape;
        float[] chanceAndValue;
        try
        {
            cape = reader.GetEquipmentProperties(2);
            chanceAndValue = ArgumentParseUtil.ReadArgAsFloatArray("0.5,2");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(new[] { 0.5f, 2f }, chanceAndValue);

        // The last level's reward has an empty card-group list and one piece of equipment, id 11.
        BattleRewardProperties lastReward = reader.GetBattleRewardPropertiesByLevelId("6-1");
        Assert.Empty(lastReward.cardGroupRewards);
        Assert.Equal(new List<int> { 11 }, lastReward.equipmentRewards);
        Assert.Equal(0.3f, cape.doubtToAllChance);
        Assert.Equal(1, cape.doubtToAllRound);
        Assert.Equal(0, cape.actinoRecoverEnhanceValue);
        // GetPlayerCardProperties returns a list for each card id, and the checks read its first
        // and second entries.
        Assert.Equal(1, reader.GetPlayerCardProperties(14)[0].drawCardsByLethal);
        Assert.Equal(0, reader.GetPlayerCardProperties(1)[0].drawCardsByLethal);
        Assert.Equal(6, reader.GetPlayerCardProperties(14)[1].attack);
        CardDeckProperties deck = reader.GetCardDeckProperties();
        Assert.Equal(new[] { 10 }, deck.baseGroup.ConvertAll(g => g.id));
        Assert.Equal(new[] { 1, 4, 5 }, deck.giftGroup.ConvertAll(g => g.id));
        // Each primary-hand group is read as an ordered list of card ids.
        Assert.Equal(new List<int> { 29, 30, 31, 25, 27 }, deck.primaryHandGroup[1].cards);
        Assert.Equal(16, reader.GetBattleProperties().Count);
    }

    [Fact]
    public async Task RandomPicksTakeEqualEntriesAsSeparateItems()
    {
        // The pick runs on its own task with a 5000 ms limit, so a pick that never ends fails the
        // test instead of hanging the run. Three items are taken from four entries that hold only
        // two distinct values, so equal entries must count as separate items.
        Task<List<int>> pick = Task.Run(() => RandomUtil.RandomRange(new List<int> { 1, 1, 1, 2 }, 3));

        Assert.Same(pick, await Task.WhenAny(pick, Task.Delay(5000)));
        Assert.Equal(3, (await pick).Count);
    }
}
