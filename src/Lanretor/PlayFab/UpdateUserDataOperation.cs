/*
 * Holds one pending user data update: the key/value pairs plus success and failure callbacks.
 * Because this is a struct, copies are independent. Clear nulls the references and sets isEmpty to
 * mark the value unused. The constructor sets isEmpty to false, and a default-initialised value
 * also has isEmpty false with null fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lanretor.Config;
using Lanretor.Data;
using Lanretor;
using PlayFab;
using PlayFab.ClientModels;
using Lanretor.UI;

namespace Lanretor.PlayFab {
    public struct UpdateUserDataOperation
    {
        public Dictionary<string, string> userData;
        public Action<PlayFabManager, uint> resultCallback;
        public Action<PlayFabManager, string> errorCallback;
        public bool isEmpty;

        public UpdateUserDataOperation(
            Dictionary<string, string> userData,
            Action<PlayFabManager, uint> resultCallback,
            Action<PlayFabManager, string> errorCallback)
        {
            this.userData = userData;
            this.resultCallback = resultCallback;
            this.errorCallback = errorCallback;
            isEmpty = false;
        }

        public void Clear()
        {
            userData = null;
            resultCallback = null;
            errorCallback = null;
            isEmpty = true;
        }
    }
}
