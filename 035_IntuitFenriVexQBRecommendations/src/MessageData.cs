/*
 * Turns an XML reply into recommendation objects: FromXml collects every ButtonContext element at
 * any depth, FromXElement reads its named child elements and builds a MessageData, and entries
 * that fail to build are dropped. The constructor requires non-blank label text, action and key,
 * copies the other fields through, and derives the base class's Creative, Product and Takeover
 * values from image path, tooltip and visibility.
 */
using Intuit.FenriVex.RecommendationsLib.Consumer;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Intuit.FenriVex.QBRecommendations
{
    public class MessageData : Recommendation
    {
        public MessageData(string labelText, string action, string key, string imagePath, string visibility, string tooltip, string postion)
        {
            // Each check throws ArgumentNullException for a null, empty or whitespace-only value,
            // which FromXElement catches so that only this entry is skipped.
            EnsureNotNull(labelText, "LabelText");
            EnsureNotNull(action, "Action");
            EnsureNotNull(key, "Key");

            this.Content = labelText;
            this.Action = action;
            this.Key = key;
            this.ImagePath = imagePath;
            this.Visibility = visibility;
            this.ToolTip = tooltip;
            this.Position = postion;

            // Creative takes the image path and Product takes the tooltip, so these base-class
            // values are fixed from the XML at construction.
            this.Creative = this.ImagePath;
            this.Product = this.ToolTip;
            // Takeover is true only when visibility reads "true" in any letter case; null, "yes"
            // or " true" with surrounding spaces all give false.
            this.Takeover = this.Visibility != null && this.Visibility.ToLower() == "true";

        }

        public static IList<Recommendation> FromXml(string serializedMsgDataList)
        {
            // Malformed XML makes XDocument.Parse throw out of this method; only failures for
            // single elements are turned into nulls and filtered out below.
            return XDocument.Parse(serializedMsgDataList)
                        .Descendants("ButtonContext")
                        .Select(msgData =>
                        {
                            return FromXElement(msgData);
                        })
                        .Where(r => r != null).ToList();
        }

        private static Recommendation FromXElement(XElement xElement)
        {
            Recommendation msgData = null;
            try
            {
                string labelText = GetStringValueOfChildElement(xElement, "LabelText");
                string action = GetStringValueOfChildElement(xElement, "Action");
                string key = GetStringValueOfChildElement(xElement, "Key");
                string imagePath = GetStringValueOfChildElement(xElement, "ImagePath");
                string buttonVisibility = GetStringValueOfChildElement(xElement, "ButtonVisibility");
                string tooltip = GetStringValueOfChildElement(xElement, "ToolTip"); //Product
                string postion = GetStringValueOfChildElement(xElement, "Position");

                msgData = new MessageData(labelText, action, key, imagePath, buttonVisibility, tooltip, postion);

            }
            catch (Exception ex)
            {
                // Logging and returning null drops just this element, so the other ButtonContext
                // entries still reach the list.
                TraceMessage.Error("Error during creating Message Data" + ex.ToString());
            }
            return msgData;

        }

        public static void EnsureNotNull(string id, string parameterName)
        {
            //To Check the Empty strings
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentNullException(parameterName);
            }
        }

        public static string GetStringValueOfChildElement(XElement parent, string childElementName)
        {
            // A missing child gives null rather than an empty string, so a missing label, action
            // or key fails the constructor's check; a present element yields its full text
            // content.
            return parent.Element(childElementName) == null ? null : parent.Element(childElementName).Value;
        }
    }
}
