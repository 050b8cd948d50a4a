// Stand-in client for the Formula 1 data provider's race web service, which can't be had here.
// It asks the provider stand-in (f1provider.py, reached through http_proxy) for the race list:
// one line per race, "date<TAB>name<TAB>url".
using System;
using System.Globalization;
using System.Net;

namespace Formula1.editdataf1
{
    public class race
    {
        public DateTime date;
        public string name;
        public string url;
    }

    public class AddService
    {
        public string Url = "http://www3.rentatro.example/dataproviders/f1/races";

        public race[] getracesloguser(string filename, string user)
        {
            WebClient client = new WebClient();
            client.QueryString.Add("file", filename);
            client.QueryString.Add("user", user);
            string[] lines = client.DownloadString(Url).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            race[] races = new race[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                string[] parts = lines[i].Split('\t');
                races[i] = new race();
                races[i].date = DateTime.Parse(parts[0], CultureInfo.InvariantCulture);
                races[i].name = parts[1];
                races[i].url = parts[2];
            }
            return races;
        }
    }
}
