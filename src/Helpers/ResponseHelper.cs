/*
 * Two response envelopes. The non-generic one has settable Status, Message and Data and serializes
 * itself to JSON in ToString. The generic one fixes Status and Message at construction, from an
 * ApiResponseEnum's integer value and GetDescription text or from custom values, and leaves only
 * its IEnumerable Data settable.
 */
using PeldaTec.PeldaTec.WebApi.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using static System.Net.WebRequestMethods;

namespace PeldaTec.WebApi.Helpers
{
    public sealed class ResponseHelper
    {
        public int Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Defaults to an empty string, so unset Data serializes as "" rather than null.
        /// </summary>
        public object Data { get; set; } = string.Empty;
       
        public override string ToString()
        {
            return JsonSerializer.Serialize(this);
        }       
    }

    public sealed class ResponseHelper<T>
    {
        private int _status;
        private string _message = string.Empty;
        private IEnumerable<T> _ResponseData;

        public ResponseHelper(EnumList.ApiResponseEnum apiResponseEnum)
        {
            _status = (int)apiResponseEnum;
            _message = ((Enum)apiResponseEnum).GetDescription();
        }

        public ResponseHelper(int customStatus,string customMessage)
        {
            _status=customStatus;
            _message = customMessage;

        }

        /// <summary>
        /// Mixes sources: the status is the custom number while the message is the enum's
        /// description; the next constructor does the opposite.
        /// </summary>
        public ResponseHelper(EnumList.ApiResponseEnum apiResponseEnum, int customStatus)
        {
            _status = customStatus;
            _message = ((Enum)apiResponseEnum).GetDescription();      

        }
        public ResponseHelper(EnumList.ApiResponseEnum apiResponseEnum, string customMessage)
        {
            _status = (int)apiResponseEnum;
            _message = customMessage;
          }

        public int Status { get { return  _status; } }
        public string Message { get { return _message; } }
        public IEnumerable<T> Data
        {
            get
            {
                return _ResponseData;
            }
            set
                {
                    _ResponseData = value;  
                }
        }

    }
}
