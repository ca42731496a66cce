/*
 * Gives the free-space limit for the current exam, read from app settings under one of three keys
 * chosen by how the auditorium works. It returns 0 when there is no exam or auditorium info, or
 * when the chosen setting is missing or does not parse.
 */
using System;
using System.Configuration;
using Evvetia.Print.Client.Core.Core.Loggers;

namespace Evvetia.Print.Client.Core.Common
{
    public class FreeSpaceManager
    {
        public static long GetFreeSpaceLimit()
        {
            long freeSpaceLimit = default(long);

            var examInfo = Events.GetExamInfo();
	        if (examInfo?.AuditoriumInfo != null)
	        {
				// Scanning is checked first, so a scanning auditorium uses the scan key even when
				// its source is Internet.
				if (examInfo.AuditoriumInfo.ScanInAuditory)
		        {
			        long.TryParse(ConfigurationManager.AppSettings["FreeSpaceLimitForInternetWithScan"], out freeSpaceLimit);
		        }
				else if (examInfo.AuditoriumInfo.Source == Datasource.Enum.SourceType.Internet)
				{
					long.TryParse(ConfigurationManager.AppSettings["FreeSpaceLimitForInternet"], out freeSpaceLimit);
				}
		        else
		        {
					long.TryParse(ConfigurationManager.AppSettings["FreeSpaceLimit"], out freeSpaceLimit);
		        }
			}

			return freeSpaceLimit;
        }
    }
}
