/*
 * Maps game milestones to Adjust event tokens for each platform and sends those events through the
 * Adjust SDK. Each AdjustInfo subclass fills AppToken and tokenDict in its constructor. The static
 * methods read the AdjustInfo that AdjustInitializer publishes in InitializedInfo. Until that
 * property is set, GetAdjustEvent returns null and the tracking calls do nothing.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

public static class AdjustHelper
{
    public enum TOKEN_KEY
    {
        LV_3,
        STAGE_2_1,
        TUTORIAL_START,
        TUTORIAL_END,
        PURCHASE,
    }

    public class AdjustInfo
    {
        /// <summary>
        /// Must be assigned by a subclass constructor, because GetAdjustEvent calls ContainsKey on
        /// it and a null dictionary throws.
        /// </summary>
        protected Dictionary<TOKEN_KEY, string> tokenDict;
        public string AppToken { get; protected set; }

        /// <summary>
        /// Builds a new AdjustEvent on every call, so settings made on one event never reach a
        /// later one; returns null when the key has no token.
        /// </summary>
        public AdjustEvent GetAdjustEvent(TOKEN_KEY key)
        {
            AdjustEvent ret = null;

            if (tokenDict.ContainsKey(key))
            {
                ret = new AdjustEvent(tokenDict[key]);
            }

            return ret;
        }
    }

    public class AdjustInfoIos : AdjustInfo
    {
        public AdjustInfoIos()
        {
            AppToken = "IOS_APP_TOKEN";

            tokenDict = new Dictionary<TOKEN_KEY, string>()
            {
                {TOKEN_KEY.LV_3, "IOS_LV_3_EVENT_TOKEN"},
                {TOKEN_KEY.STAGE_2_1, "IOS_STAGE_2_1_EVENT_TOKEN"},
                {TOKEN_KEY.TUTORIAL_END, "IOS_TUTORIAL_END_EVENT_TOKEN"},
                {TOKEN_KEY.TUTORIAL_START, "IOS_TUTORIAL_START_EVENT_TOKEN"},
                {TOKEN_KEY.PURCHASE, "IOS_PURCHASE_EVENT_TOKEN"}
            };
        }
    }

    public class AdjustInfoAndroid : AdjustInfo
    {
        public AdjustInfoAndroid()
        {
            AppToken = "ANDROID_APP_TOKEN";

            tokenDict = new Dictionary<TOKEN_KEY, string>()
            {
                {TOKEN_KEY.LV_3, "ANDROID_LV_3_EVENT_TOKEN"},
                {TOKEN_KEY.STAGE_2_1, "ANDROID_STAGE_2_1_EVENT_TOKEN"},
                {TOKEN_KEY.TUTORIAL_END, "ANDROID_TUTORIAL_END_EVENT_TOKEN"},
                {TOKEN_KEY.TUTORIAL_START, "ANDROID_TUTORIAL_START_EVENT_TOKEN"},
                {TOKEN_KEY.PURCHASE, "ANDROID_PURCHASE_EVENT_TOKEN"}
            };
        }
    }

    /// <summary>
    /// Returns null both before AdjustInitializer.Awake has run and for keys missing from the
    /// active token table.
    /// </summary>
    public static AdjustEvent GetAdjustEvent(TOKEN_KEY key)
    {
        return (AdjustInitializer.InitializedInfo == null) ? null : AdjustInitializer.InitializedInfo.GetAdjustEvent(key);
    }

    public static void TrackEvent(TOKEN_KEY key)
    {
        AdjustEvent adjustEvent = GetAdjustEvent(key);
        if (adjustEvent != null)
        {
            Adjust.trackEvent(adjustEvent);
        }
    }

    /// <summary>
    /// Sends the PURCHASE event with revenue and transaction id attached, so TrackRevenue(480, id)
    /// reports 480 JPY.
    /// </summary>
    public static void TrackRevenue(double amount, string transactionId, string currency = "JPY")
    {
        AdjustEvent adjustEvent = GetAdjustEvent(TOKEN_KEY.PURCHASE);
        if (adjustEvent != null)
        {
            adjustEvent.setRevenue(amount, currency);
            adjustEvent.setTransactionId(transactionId);
            Adjust.trackEvent(adjustEvent);
        }
    }
}
