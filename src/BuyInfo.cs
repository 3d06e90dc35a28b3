/*
 * Holds fixed game values: store coin pack amounts with their display prices, the level count, the
 * freeze length, the coins paid for one, two or three stars, and freeze and bomb purchase amounts
 * and costs. Start and Update are empty, so the class adds no runtime behaviour.
 */
using UnityEngine;


public class BuyInfo : MonoBehaviour
{
    /// <summary>
    /// Both arrays hold four entries in the same order as buyValueMoney1 to buyValueMoney4.
    /// </summary>
    public static readonly string[] valueMoney = { "100", "500", "1000", "100" };
    public static readonly string[] price = { "$1.99", "$2.99", "$4.99", "$9.99" };

    public const int maxLevelCount = 6;
	public const float freezeTime = 4.0f;
	
	public const int MoneyForWinOneStar = 25;
	public const int MoneyForWinTwoStar = 50;
	public const int MoneyForWinThreeStar = 100;

    public const int buyValueMoney1 = 100;
    public const int buyValueMoney2 = 500;
    public const int buyValueMoney3 = 1000;
    public const int buyValueMoney4 = 100;
    public const string fakePriceValueMoney2 = "$2.99";
    public const string fakePriceValueMoney3 = "$4.99";
    public const string fakePriceValueMoney4 = "$9.99";

    public const int buyValueFreeze1 = 1;
    public const int buyValueBomb1 = 1;
    public const int buyValueFreezeCost1 = 100;
    public const int buyValueBombCost1 = 100;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
