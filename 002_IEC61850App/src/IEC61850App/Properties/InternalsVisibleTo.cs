using System.Runtime.CompilerServices;

// Тесты читают снимки через внутренние XML_Importer/XML_Exporter
[assembly: InternalsVisibleTo("IEC61850App.Tests")]
