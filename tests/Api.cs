using System;
using System.IO;
using System.Net;
using Stubs.Api;
using Xunit;

// The tests point the process's default web proxy at the API stand-in, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The TwitPic and Issuu API stand-in, started once on a free port with its shipped data.
    /// </summary>
    public static class Api
    {
        private static readonly ApiServer server = Start();

        private static ApiServer Start()
        {
            ApiServer started = new ApiServer(0, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml"));
            started.Start();
            return started;
        }

        /// <summary>
        /// Sends the services' requests to the stand-in, as the example's App.config does.
        /// </summary>
        public static void Use()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port + "/");
        }
    }
}
