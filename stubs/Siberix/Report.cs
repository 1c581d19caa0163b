// Stand-in for the Siberix Report Writer / PDF library (namespaces Siberix.Report,
// Siberix.Report.Section, Siberix.Report.Text): a renderer is not rebuilt. The report keeps what
// is added to it (sections, pages, images, texts); nothing is drawn, written or printed.
using System.Collections.Generic;

namespace Siberix.Report
{
	/// <summary>A report: a list of sections.</summary>
	public class Report
	{
		private readonly List<Section.ISection> sections = new List<Section.ISection>();

		public Section.ISection AddSection()
		{
			Section.ISection section = new Section.ReportSection();
			sections.Add(section);
			return section;
		}
	}

	/// <summary>Page size in points.</summary>
	public class PageSize
	{
		public float Width;
		public float Height;

		public PageSize(float width, float height)
		{
			Width = width;
			Height = height;
		}
	}

	/// <summary>Space on all four sides, in points.</summary>
	public class Spacings
	{
		public float All;
	}
}

namespace Siberix.Report.Section
{
	public interface ISection
	{
		IPage AddPage(PageSize size);
	}

	public interface IPage
	{
		Spacings Spacings { get; }
		Spacings Paddings { get; }
		void AddImage(Siberix.Graphics.Image image, float x, float y);
		Siberix.Report.Text.IText AddText(float x, float y);
	}

	/// <summary>A section: a list of pages.</summary>
	public class ReportSection : ISection
	{
		private readonly List<IPage> pages = new List<IPage>();

		public IPage AddPage(PageSize size)
		{
			IPage page = new ReportPage(size);
			pages.Add(page);
			return page;
		}
	}

	/// <summary>An image placed on a page, at x, y points.</summary>
	public class PlacedImage
	{
		public Siberix.Graphics.Image Image;
		public float X;
		public float Y;
	}

	/// <summary>A page: its size, its spacings, and the images and texts placed on it in order.</summary>
	public class ReportPage : IPage
	{
		public readonly PageSize Size;
		private readonly List<PlacedImage> images = new List<PlacedImage>();
		private readonly List<Siberix.Report.Text.IText> texts = new List<Siberix.Report.Text.IText>();
		private readonly Spacings spacings = new Spacings();
		private readonly Spacings paddings = new Spacings();

		public ReportPage(PageSize size)
		{
			Size = size;
		}

		public Spacings Spacings { get { return spacings; } }
		public Spacings Paddings { get { return paddings; } }

		public void AddImage(Siberix.Graphics.Image image, float x, float y)
		{
			PlacedImage placed = new PlacedImage();
			placed.Image = image;
			placed.X = x;
			placed.Y = y;
			images.Add(placed);
		}

		public Siberix.Report.Text.IText AddText(float x, float y)
		{
			Siberix.Report.Text.IText text = new Siberix.Report.Text.ReportText(x, y);
			texts.Add(text);
			return text;
		}
	}
}

namespace Siberix.Report.Text
{
	public interface IText
	{
		Spacings Spacings { get; }
		Spacings Paddings { get; }
		void AddContent(string text, Style style);
	}

	/// <summary>Font and brush of a run of text.</summary>
	public class Style
	{
		public Siberix.Graphics.Font Font;
		public Siberix.Graphics.Brush Brush;

		public Style(Siberix.Graphics.Font font, Siberix.Graphics.Brush brush)
		{
			Font = font;
			Brush = brush;
		}
	}

	/// <summary>One piece of content of a text block.</summary>
	public class Content
	{
		public string Text;
		public Style Style;
	}

	/// <summary>A text block at x, y points holding the contents added to it in order.</summary>
	public class ReportText : IText
	{
		public readonly float X;
		public readonly float Y;
		private readonly List<Content> contents = new List<Content>();
		private readonly Spacings spacings = new Spacings();
		private readonly Spacings paddings = new Spacings();

		public ReportText(float x, float y)
		{
			X = x;
			Y = y;
		}

		public Spacings Spacings { get { return spacings; } }
		public Spacings Paddings { get { return paddings; } }

		public void AddContent(string text, Style style)
		{
			Content c = new Content();
			c.Text = text;
			c.Style = style;
			contents.Add(c);
		}
	}
}
