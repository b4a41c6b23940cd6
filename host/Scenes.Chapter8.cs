using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UIElements;

namespace Host
{
    /// <summary>Physics part 1, chapter 8 (oscillation): the UI Toolkit chapter screen and its sections' simulations, in the
    /// chapter frame.</summary>
    public static partial class Scenes
    {
        /// <summary>The nav bar's sections in the order the chapter's code expects: its fourteen numbered layouts, the one it
        /// opens for any other name (the non-simple harmonic motion), and the notes, named as the code names their layouts
        /// and the notes button.</summary>
        static readonly string[] chapter8Sections =
        {
            "Periodicity", "Motion", "TimePeriod", "Oscillations", "NonOscillatoryMotion", "SimpleHarmonicMotion",
            "SingleHorizontalSpring", "OscillationOfVerticalSpring", "SimplePendulum", "SimpleOscillatoryMotionEquations",
            "LawsOfSimplePendulum", "UsesOfSimplePendulum", "SecondPendulum", "SomeFactsAboutPendulumClocks",
            "NonSimpleHarmonicMotion", "নোট",
        };

        /// <summary>Each content section's simulation, by its index (8 is the simple pendulum, which shows section 10; the
        /// last is the notes panel).</summary>
        static readonly Type[] chapter8Simulations =
        {
            typeof(PeriodicityController), null, typeof(TimePeriod), typeof(OscillationsController), typeof(NonOscillatoryMotion),
            null, typeof(SingleHorizontalSpring), typeof(OscillationOfVerticalSpring), null, typeof(SimpleOscillatoryMotionEquations),
            typeof(LawsOfSimplePendulumController), typeof(UsesOfSimplePendulum), typeof(SecondPendulum),
            typeof(SomeFactsAboutPendulumClocks), null,
        };

        static partial void AddChapter8()
        {
            Add("PhysHscPart1Ch8", () =>
            {
                var frame = Frame(108, 15);
                var sections = chapter8Simulations.Select((t, i) => new GameObject(i < 14 ? "ContentSection" + i : "ContentSectionNotes")).ToList();
                for (int i = 0; i < sections.Count; i++)
                    if (chapter8Simulations[i] != null) sections[i].AddComponent(chapter8Simulations[i]);
                HiddenViews(sections[0], "spatialContents", "temporalContents");
                HiddenViews(sections[4], "rotationalMotionSection", "linearMotionSection", "translationMotionSection", "circularMotionSection");
                HiddenViews(sections[11], "gDeterminationView", "heightDeterminationView");
                new GameObject("NonsimpleHarmonicMotion", typeof(NonsimpleHarmonicMotion));

                var screen = new GameObject("PhysHscPart1Ch8UIDocManager");
                screen.AddComponent<UIDocument>().visualTreeAsset = Resources.Load<VisualTreeAsset>("Physics/Part1/Ch8/PhysHscPart1Ch8");
                ChapterScreen<PhysHscPart1Ch8UIDocManager>(screen, frame, chapter8Sections, sections).ChapterName = "PhysHscPart1Ch8";
                Placeholders(sections);
            });
        }

        /// <summary>A chapter's UI Toolkit screen on the frame's chapter data: its nav bar's sections, in the order the code
        /// expects, and their content.</summary>
        static T ChapterScreen<T>(GameObject screen, ChapterFrame frame, string[] sectionNames, List<GameObject> sections) where T : ChapterUIDocManagerParent
        {
            var chapter = screen.AddComponent<T>();
            chapter.chapterAPIManager = frame.Api;
            chapter.sectionNames = sectionNames.ToList();
            chapter.contentSections = sections;
            chapter.activeNavButtonColor = Color.green;
            chapter.inactiveNavButtonColor = Color.gray;
            chapter.selectedButtonColor = Color.white;
            return chapter;
        }

        /// <summary>The lesson texts that the sections' buttons show (their components' public text fields), each a placeholder
        /// holding its field's name where the scene holds the text.</summary>
        static void Placeholders(IEnumerable<GameObject> sections)
        {
            foreach (var c in sections.SelectMany(s => s.GetComponents<MonoBehaviour>()))
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(string))) f.SetValue(c, f.Name);
        }

        /// <summary>A section's child views, not shown until one is picked.</summary>
        static void HiddenViews(GameObject section, params string[] names)
        {
            foreach (var name in names)
            {
                var view = new GameObject(name);
                view.transform.SetParent(section.transform, false);
                view.SetActive(false);
            }
        }
    }
}
