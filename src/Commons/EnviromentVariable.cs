/*
 * Holds a SendGrid API key and turns it into a client. The key is written to a process environment
 * variable and then read back. The variable's name depends on whether the key came from the
 * default constructor or from the caller.
 */
using SendGrid;
using System;
using System.Threading.Tasks;

namespace SendGridManager.Commons
{
  public  class EnviromentVariable
    {
        string ApiKey;
        bool InternalApiKey = true;
        public EnviromentVariable()
        {
            this.InternalApiKey = true;
            this.ApiKey = "YOUR_SENDGRID_API_KEY";
        }
        public EnviromentVariable(string apikey)
        {
            this.InternalApiKey = false;
            this.ApiKey = apikey;
        }
        public void SetApiKey(string apikey)
        {
            this.InternalApiKey = false;
            this.ApiKey = apikey;
        }

        public Task<SendGrid.SendGridClient> Configure()
        {
            string Api = $"ApiEmailProvekv3";
            if (!this.InternalApiKey)  Api = $"ApiEmailClient";
            Environment.SetEnvironmentVariable(Api, this.ApiKey);
            // The host is read from ApiEmailHost, which this class never sets.
            return Task.FromResult<SendGridClient>(new SendGridClient(Environment.GetEnvironmentVariable(Api), Environment.GetEnvironmentVariable("ApiEmailHost")));
        }


    }
}
