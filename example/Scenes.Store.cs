/*
 * Builds the store page: three panels in a fixed order, one cell per LootBox name, five cash cells
 * and six gold cells, each built by StoreCell. SetStorePrices registers six prices, p_id_1 to
 * p_id_6, with the device store.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The store page: its panels (0 crates, 1 cash, 2 gold) with a cell per product, and the crate stats.
public static partial class Scenes
{
    static partial void BuildStorePage(SceneKit kit, GameObject canvas)
    {
        IAPPage page = AddPage<IAPPage>(kit, canvas, MainMenuPageManager.IAP_Page);
        page.panels = new List<GameObject> { kit.Child(page.gameObject, "crates"), kit.Child(page.gameObject, "cash"), kit.Child(page.gameObject, "gold") };
        page.allCrateCells = new List<IAPPage.CrateCell>();
        foreach (string crate in System.Enum.GetNames(typeof(UserManager.LootBox)))
        {
            // Every crate uses the same stats text and gets a cell named after its enum name.
            page.allCrateCells.Add(new IAPPage.CrateCell { crateID = crate, crateStats = "4 cards: cash or character points", cell = StoreCell(kit, page.panels[0], crate) });
        }
        page.cashCell = new List<IAPPage.IAPCell>();
        // Builds cash1 to cash5 in the cash panel.
        for (int i = 1; i <= 5; i++)
        {
            page.cashCell.Add(StoreCell(kit, page.panels[1], "cash" + i));
        }
        page.goldCell = new List<IAPPage.IAPCell>();
        // Builds gold1 to gold6 in the gold panel.
        for (int i = 1; i <= 6; i++)
        {
            page.goldCell.Add(StoreCell(kit, page.panels[2], "gold" + i));
        }
        page.crateStatGO = kit.Child(page.gameObject, "crateStat");
        kit.Add<EMOpenCloseMotion>(page.crateStatGO);
    }

    // The device's store: the price it shows for each product of IAPManager.
    static partial void SetStorePrices()
    {
        // Index i maps to the id "p_id_" + (i + 1): i = 0 gives p_id_1 at $0.99, and i = 5 gives
        // p_id_6 at $29.99.
        string[] prices = { "$0.99", "$1.99", "$3.99", "$7.99", "$14.99", "$29.99" };
        for (int i = 0; i < prices.Length; i++)
        {
            StandIn.Store.SetPrice("p_id_" + (i + 1), prices[i]);
        }
    }

    static IAPPage.IAPCell StoreCell(SceneKit kit, GameObject panel, string name)
    {
        GameObject cell = kit.Child(panel, name);
        // The "old" child holds the earlier-price label, named after the cell plus " was".
        GameObject old = kit.Child(cell, name + " old");
        return new IAPPage.IAPCell
        {
            costLabel = kit.Add<Text>(cell, name + " cost"),
            valueLabel = kit.Add<TextMeshProUGUI>(cell, name + " value"),
            oldValueHolderGO = old,
            oldValueLabel = kit.Add<Text>(old, name + " was")
        };
    }
}
