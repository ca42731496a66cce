/*
 * Tests the OGE schedule. One test resolves ScheduleManager from the static Autofac container with
 * the four OGE sources and checks its counts, sort order and chosen values. Another parses region
 * text fed in directly. A third checks that malformed single lines given to the entity
 * constructors throw a FormatException whose message holds the line.
 */
using System;
using System.Linq;
using System.Text;
using Autofac;
using Evvetia.Common.AutofacImpl;
using Scheduler;
using Scheduler.Core;
using Scheduler.Core.Entities;
using Scheduler.Core.Enums;
using Scheduler.Oge;
using Xunit;

namespace Tests
{
	/// <summary>
	/// This collection is shared with StartTests, so xUnit never runs the two classes at the same
	/// time while both change the static AutofacBuilder.
	/// </summary>
	[Collection("Static configuration")]
	public class SchedulerTests
	{
		[Fact]
		public void ScheduleManagerListsOgeDataSortedByCodeAndExamsInFileOrder()
		{
			// Registered as 008's Program.RegistrySchedulerOge does.
			AutofacBuilder.OnInit += builder =>
			{
				builder.RegisterType<ExamSourceOge>().As<IExamSource>();
				builder.RegisterType<RegionSourceOge>().As<IRegionSource>();
				builder.RegisterType<SubjectSourceOge>().As<ISubjectSource>();
				builder.RegisterType<WaveSourceOge>().As<IWaveSource>();
				// As a single instance, every request for IScheduleManager returns the same
				// manager.
				builder.RegisterType<ScheduleManager>().As<IScheduleManager>().SingleInstance();
			};
			AutofacBuilder.Init();
			var manager = AutofacBuilder.Get<IScheduleManager>();

			var regions = manager.GetRegions();
			// 32 regions sorted by code; code 01 comes first.
			Assert.Equal(32, regions.Count);
			Assert.Equal(regions.Select(r => r.RegionCode).OrderBy(c => c), regions.Select(r => r.RegionCode));
			Assert.Equal("Республика Адыгея", regions[0].RegionName);
			Assert.Equal("Москва", regions.Single(r => r.RegionCode == 77).RegionName);

			Assert.Equal(new[] { 1, 2, 3 }, manager.GetWaves().Select(w => w.WaveCode));

			var subjects = manager.GetSubjects();
			// Subject codes come sorted, with the gaps of the data file.
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 18, 29, 30, 31, 33 }, subjects.Select(s => s.SubjectCode));
			var english = subjects.Single(s => s.SubjectCode == 9);
			Assert.Equal(SubjectType.LanguageCodeMei, english.SubjectType);
			Assert.Equal(BlankSetType.L, english.BlankSetType);

			var exams = manager.GetExams();
			// 24 exams in file order: the first (wave 1, subject 2) has an alternative date, while
			// the last (wave 3, subject 6) and the one before it have none.
			Assert.Equal(24, exams.Count);
			Assert.Equal((1, 2, new DateTime(2027, 4, 21), (DateTime?)new DateTime(2027, 4, 28)),
				(exams[0].WaveCode, exams[0].SubjectCode, exams[0].ExamDate, exams[0].AlternativeExamDate));
			Assert.Equal((3, 6, new DateTime(2027, 9, 9), (DateTime?)null),
				(exams[23].WaveCode, exams[23].SubjectCode, exams[23].ExamDate, exams[23].AlternativeExamDate));
			Assert.Null(exams[22].AlternativeExamDate);
		}

		/// <summary>
		/// Supplies the given text as UTF-8 bytes in place of the resource, so parsing can be
		/// tested on chosen input.
		/// </summary>
		private class TextRegionSource : RegionSource
		{
			private readonly string _text;
			public TextRegionSource(string text) { _text = text; }
			protected override byte[] GetResource() => Encoding.UTF8.GetBytes(_text);
		}

		[Fact]
		public void BlankLineBecomesAnEmptyRegion()
		{
			var regions = new TextRegionSource("78;Санкт-Петербург\n\n01;Республика Адыгея\n").GetRegions();

			// The blank line becomes region 0 with a null name, "01" is read as 1, and the result
			// is sorted by code: 0, 1, 78.
			Assert.Equal(new[] { 0, 1, 78 }, regions.Select(r => r.RegionCode));
			Assert.Null(regions[0].RegionName);
		}

		[Theory]
		[InlineData("Region", "77")]                                  // wrong field count
		[InlineData("Region", "77a;Москва")]                          // code is not a number
		[InlineData("Wave", "2;")]                                    // empty name
		[InlineData("Exam", "2;1;2027-06-02")]                        // date not dd.MM.yyyy
		[InlineData("Subject", "9;Английский язык;Listening;L")]       // unknown enum name
		[InlineData("Subject", "9;Английский язык;LanguageCodeMei;99")] // number outside the enum
		public void MalformedLineIsRejectedNamingTheLine(string entity, string line)
		{
			// Maps each entity name to its constructor; any other name falls to Subject.
			Action parse = entity switch
			{
				"Region" => () => new Region(line),
				"Wave" => () => new Wave(line),
				"Exam" => () => new Exam(line),
				_ => () => new Subject(line)
			};
			var error = Assert.Throws<FormatException>(parse);
			Assert.Contains(line, error.Message);
		}
	}
}
