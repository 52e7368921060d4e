using UnityEngine;
using UnityEngine.UI;

namespace DinoSimPlayer
{
    /// <summary>
    /// DinoSelection_Scene: nine camera stands, the board showing one dino, the unlock and select buttons,
    /// the shop page, the discount popup and the selection music.
    /// </summary>
    public static class DinoSelectionScene
    {
        static readonly string[,] Dinos =
        {
            { "Rex", "The classic city crusher." },
            { "Raptor", "Small, quick and always hungry." },
            { "Spino", "Swims the harbours, bites the boats." },
            { "Trike", "Three horns for three tanks." },
            { "Ankylo", "An armoured tail that flattens cars." },
            { "Venom", "Spits venom from afar." },
            { "Allo", "Runs down jeeps in the desert." },
            { "Giga", "Taller than the tallest tower." },
            { "Mecha Rex", "A rex with guns on its back." },
        };

        public static void Create()
        {
            Transform camera = Build.Object("Main Camera").transform;
            var stands = new Transform[9];
            for (int i = 0; i < stands.Length; i++)
            {
                stands[i] = Build.Object("Stand" + (i + 1)).transform;
                stands[i].position = new Vector3(i * 10f, 3f, -8f);
            }
            camera.position = stands[0].position;

            var details = ScriptableObject.CreateInstance<DinosaurDetailsObject>();
            for (int i = 0; i < stands.Length; i++)
            {
                details.dinosaurDetails.Add(new DinosuarDetails
                {
                    DinoName = Dinos[i, 0],
                    AttackValue = 40 + i * 7,
                    LifeSpanValue = 50 + i * 6,
                    SpeedValue = 70 - i * 3,
                    DinoDetails = Dinos[i, 1],
                });
            }

            Transform canvas = Build.Canvas("Canvas").transform;
            var handler = Build.Add<DinoSelectionHandler>("DinoSelectionHandler");

            Button select = Build.Button("Select", canvas, () => handler.SelectDino());
            Button buy = Build.Button("Buy", canvas, () => handler.Buy());
            Button buyDino2 = Build.Button("BuyDino2", canvas, () => handler.Buy2ndDino());
            Button buyDino6 = Build.Button("BuyDino6", canvas, () => handler.Buy6thDino());
            Button share = Build.Button("Share", canvas, () => handler.FShareClick());
            Button video = Build.Button("FreeCashVideo", canvas, () => handler.FreeCash());
            GameObject timerPatch = Build.Object("TimerPatch", share.transform);
            Build.Button("Next", canvas, () => handler.NextDino());
            Build.Button("Prev", canvas, () => handler.PrevDino());
            Build.Button("Home", canvas, () => handler.GoToHome());
            Build.Button("FreeCash", canvas, () => handler.FreeCash());

            PageAnimation shopPage = Build.Page("ShopPage", canvas);
            ShopPage shop = shopPage.gameObject.AddComponent<ShopPage>();
            shop.PriceTexts = new Text[6];
            var shopButtons = new Button[8];
            for (int i = 0; i < 6; i++)
            {
                int index = i;
                shopButtons[i] = Build.Button("BuyCash" + i, shopPage.BG.transform, () => shop.BuyProduct(index));
                shop.PriceTexts[i] = Build.Text("Price" + i, shopButtons[i].transform);
            }
            shopButtons[6] = Build.Button("WatchVideo", shopPage.BG.transform, () => shop.WatchVideofor1000());
            shopButtons[7] = Build.Button("CloseShop", shopPage.BG.transform, () => shopPage.Close());
            Build.PageButtons(shopPage, shopButtons);

            PageAnimation discountPage = Build.Page("DiscountPage", canvas);
            Transform discountBG = discountPage.BG.transform;
            Build.PageButtons(discountPage,
                Build.Button("BuyDiscount", discountBG, () => handler.BuyDiscount()),
                Build.Button("CloseDiscount", discountBG, () => discountPage.Close()));

            Build.Set(handler, "ShopPage", shopPage);
            Build.Set(handler, "CameraTransform", camera);
            Build.Set(handler, "DinoCamPositions", stands);
            Build.Set(handler, "SelectButton", select.gameObject);
            Build.Set(handler, "BuyButton", buy.gameObject);
            Build.Set(handler, "SingleDinoUnlockButton", buyDino2.gameObject);
            Build.Set(handler, "VenomDinoUnlockButton", buyDino6.gameObject);
            Build.Set(handler, "ShareButton", share.gameObject);
            Build.Set(handler, "WatchVideoButton", video.gameObject);
            Build.Set(handler, "SingleDinoUnlockPriceText", Build.Text("Dino2Price", buyDino2.transform));
            Build.Set(handler, "VenomDinoUnlockPriceText", Build.Text("Dino6Price", buyDino6.transform));
            Build.Set(handler, "TimerButtonPatch", timerPatch);
            Build.Set(handler, "TimerText", Build.Text("Timer", timerPatch.transform));
            Build.Set(handler, "WatchVedioText", Build.Text("VideoText", video.transform, "+500"));
            Build.Set(handler, "DinoCostText", Build.Text("DinoCost", canvas));
            Build.Set(handler, "DinoNameText", Build.Text("DinoName", canvas));
            Build.Set(handler, "AttackText", Build.Text("Attack", canvas));
            Build.Set(handler, "LifeText", Build.Text("Life", canvas));
            Build.Set(handler, "SpeedText", Build.Text("Speed", canvas));
            Build.Set(handler, "DinoDetails", Build.Text("Details", canvas));
            Build.Set(handler, "CashText", Build.Text("Cash", canvas));
            Build.Set(handler, "audioSource", Build.Audio("Swoosh", camera, 0.3f));
            Build.Set(handler, "dinosaurDetailsHolder", details);
            Build.Set(handler, "OldPrice", Build.Text("OldPrice", discountBG));
            Build.Set(handler, "NewPrice", Build.Text("NewPrice", discountBG));
            Build.Set(handler, "DiscountPage", discountPage);
            Build.Set(handler, "DiscountDescription", Build.Text("DiscountText", discountBG));

            Build.Sounds();
        }
    }
}
