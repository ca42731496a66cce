/*
 * Builds PDF blanks from byte templates supplied by the content provider, stamping each with a
 * number and the stored station's region, Ppe, computer number and reserve flag. SetStationInfo
 * must be called before CreateDbo2 or CreateTestDbo2, because Create reads the stored station.
 * Each number is rendered on its own through CreateBlank and CommonLogic.CreateBlank with the
 * Check exam type, and the results are merged into one PDF.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvetia.Common;
using Evvetia.Common.Infrastructure.Enums.Common;
using Evvetia.Common.WMI;
using Evvetia.Print.PdfHelper;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scheduler.Core.Enums;

namespace Scanner.Engine.Services
{
	public class CreateDboService : ICreateDboService
	{
		private readonly ITestDbo2Content _content;
		private Station _stationInfo;
		public CreateDboService(ITestDbo2Content content)
		{
			_content = content;
		}

		public void SetStationInfo(Station stationInfo)
		{
			_stationInfo = stationInfo;
		}

		/// <summary>
		/// Picks one of four templates by the approbation flag and by Chine versus every other
		/// kind, renders one blank per number, then merges them; two numbers give two rendered
		/// blanks merged into one array.
		/// </summary>
		public async Task<byte[]> CreateDbo2(BlankKind blankKind, bool isApprobation, string[] nums)
		{
			byte[] templateBlank;
			if (isApprobation)
			{
				templateBlank = blankKind == BlankKind.Chine ? _content.ApprobationChineBlank : _content.ApprobationNormalBlank;
			}
			else
			{
				templateBlank = blankKind == BlankKind.Chine ? _content.ChineBlank : _content.NormalBlank;
			}

			var contentByteList = new List<byte[]>();
			foreach (var num in nums)
			{
				var content = Create(templateBlank, num, blankKind);
				contentByteList.Add(content);
			}

			return contentByteList.ToArray().MergePdf();
		}

		public byte[] CreateTestDbo2(BlankKind blankKind)
		{
			// Each kind gets a fixed number and its own test template.
			var blankNum = blankKind == BlankKind.Chine ? "2300014000002" : "2300000000009";
			var templateBlank = blankKind == BlankKind.Chine ? _content.ChineBlankTest : _content.NormalBlankTest;
			return Create(templateBlank, blankNum, blankKind);
		}

		private byte[] Create(byte[] template, string blankNumber, BlankKind blankKind)
		{
			// Null station fields become 0 through GetValueOrDefault, but a null _stationInfo
			// throws here.
			return CreateBlank(new List<string> {blankNumber}, _stationInfo.Region.GetValueOrDefault(),
				_stationInfo.Ppe.GetValueOrDefault(), _stationInfo.ComputerNumber.GetValueOrDefault(), _stationInfo.IsReserve,
				template, blankKind, Scheduler.Core.Enums.ExamType.Check);
		}

		private byte[] CreateBlank(IEnumerable<string> numbers, int regionCode, int stationCode, int positionNumber, bool isReserv, byte[] sourceBlank, BlankKind blankType, Scheduler.Core.Enums.ExamType examType)
		{
			byte[] resultContent = null;
			var templatesForMerge = new List<byte[]>();
			// One hash is computed per call and shared by every blank rendered in it.
			var hash = WmiUtility.GetNewUniqueHash(out _);

			foreach (var number in numbers)
			{
				// Kinds other than Chine and Physics keep work 0 and an empty type string, and the
				// last CommonLogic argument is true only for those two kinds.
				var work = 0;
				var worksType = "";
				if (blankType == BlankKind.Chine)
				{
					work = 14;
					worksType = "КИТ";
				}
				else if (blankType == BlankKind.Physics)
				{
					work = 3;
					worksType = "ФИЗ";
				}

				templatesForMerge.Add(CommonLogic.CreateBlank(number, regionCode, stationCode, positionNumber, work, worksType, isReserv, sourceBlank,
					hash, examType, true, blankType == BlankKind.Chine || blankType == BlankKind.Physics));

			}

			// With no numbers the result stays null; a single blank is returned without merging.
			if (templatesForMerge.Count > 0)
			{
				var mergedResult = templatesForMerge.Count > 1
					? templatesForMerge.ToArray().MergePdf()
					: templatesForMerge[0];
				resultContent = mergedResult;
			}

			return resultContent;
		}
	}
}
