// Stand-in for the sign-in SDK's results (Facebook.Unity): IResult, ILoginResult, IGraphResult.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }
    }

    /// <summary>
    /// Empty in this stub, while the SDK's ILoginResult also carries the AccessToken.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; }

        public string RawResult { get; set; }

        public Texture2D Texture { get; set; }
    }
}
