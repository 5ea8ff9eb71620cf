/// <summary>
/// The kinds of gem and IAP offers (BaseItem.idTypeItem): gem coin packs, and the six store offers.
/// </summary>
public enum TypeItemOffer
{
    typeCoin, catTray, dogBowl, fishTank, foxTank, pony, planet
}
