using QBOLib.SDK.QBFCAccess;
using System;
using System.Data;
using System.Dynamic;
using System.IO;
using FenriVex.Browser.QMLExports;
using System.IO.Pipes;
using QBFC13Lib;
using QBOLib.SDK.File;
using IPPLogin.OAuthComponent;
using FenriVex.Browser.Exceptions;
using FenriVex.Browser.ODHydrator;
using FenriVex.Browser.Validators;
using System.Web.Script.Serialization;
using System.Web;
using QBOLib.SDK.File.Logger;
using QCDLogger.Internal;
using Environment = QBOLib.SDK.File.Environment;
using FenriVex.Browser.Utils;
using FenriVex.Browser.Implementation;
using LocalizationLibrary;
using Newtonsoft.Json;
using FenriVex.Browser.AuthUtils;
using BrareTro;
using BrareTro.PaymentsIdentity;
using BrareTroCommandType = BrareTro.PaymentsIdentity.CommandType;

namespace FenriVex.Browser
{
    /// <summary>
    /// Sets which components receive hydration: all, one, all except the sender, sign in first, or
    /// one using a supplied address.
    /// </summary>
    public enum MessageType
    {
        HYDRATE_ALL,
        HYDRATE_ONE,
        HYDRATE_ALL_BUT_SENDER,
        LOGIN_AND_HYDRATE,
        HYDRATE_ONE_WITHPROVIDEDURL
    }
}
