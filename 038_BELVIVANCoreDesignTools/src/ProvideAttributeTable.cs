/*
 * Adds hand-written designer metadata on top of the template-driven table from
 * ProvideAttributeTableBase: icon properties go into the shared categories, Points and Header get
 * the untyped string editor, and initializers plus a parent adapter are registered as features by
 * type name. The hook runs after the base class has put toolbox and description attributes into
 * the same builder, and before the table is created. Each initializer applies the base defaults
 * first and then writes sample values, so a newly placed control shows something; the composite
 * one builds two child icons through the model factory and adds them to its content.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System;

namespace BELVIVAN.Core.DesignTools
{
  public class ProvideAttributeTable : ProvideAttributeTableBase
  {
    /// <summary>
    /// Runs inside the base AttributeTable getter, after the template attributes are added and
    /// before CreateTable; Builder is only assigned in that getter, so calling this hook anywhere
    /// else would find it null.
    /// </summary>
    protected override void AttributeTableHook()
    {
      // C1PathIcon
      Builder.AddCustomAttributes("BELVIVAN.Core.C1PathIcon", "Data", 
        new Attribute[] { CategoryAttributeEx.Common });
      // Types are named by full-name strings rather than typeof, so each string must match the
      // runtime control's namespace and name or its attributes will not attach.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1PathIcon", 
        new FeatureAttribute(typeof(C1PathIconInitializer)));

      // C1BitmapIcon
      Builder.AddCustomAttributes("BELVIVAN.Core.C1BitmapIcon",
        new FeatureAttribute(typeof(C1BitmapIconInitializer)));
      // The builder accepts several calls per type, so the template attributes, the feature and
      // this category all end up on C1BitmapIcon together.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1BitmapIcon", "Source", 
        new Attribute[] { CategoryAttributeEx.Common });

      // C1PolygonIcon
      Builder.AddCustomAttributes("BELVIVAN.Core.C1PolygonIcon",
        new FeatureAttribute(typeof(C1PolygonIconInitializer)));
      // Points carries two attributes at once: the Common category and the untyped string editor,
      // which displays a string or a list of strings as text and flags any other value.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1PolygonIcon", "Points",
        new Attribute[] { CategoryAttributeEx.Common, PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)) });

      // C1FontIcon
      Builder.AddCustomAttributes("BELVIVAN.Core.C1FontIcon",
        new FeatureAttribute(typeof(C1FontIconInitializer)));
      // Filed under the shared Text Properties category rather than Common.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1FontIcon", "Text",
        new Attribute[] { CategoryAttributeEx.Text });

      // C1CompositeIcon
      Builder.AddCustomAttributes("BELVIVAN.Core.C1CompositeIcon",
        new FeatureAttribute(typeof(C1CompositeIconInitializer)));
      // Icons goes into Common like the main property of each other icon type.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1CompositeIcon", "Icons",
        new Attribute[] { CategoryAttributeEx.Common });

      // C1HeaderedContentControl
      Builder.AddCustomAttributes("BELVIVAN.Core.C1HeaderedContentControl", 
        new FeatureAttribute(typeof(ContentControlParentAdapter)));
      // Header is edited as text; a value that is neither null, a string nor a list of strings
      // shows a placeholder instead.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1HeaderedContentControl", "Header",
        PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)));
      // Pairs with ContentControlParentAdapter above: this initializer clears Content, and that
      // adapter accepts a dropped child only while Content is unset, so a fresh control takes its
      // first child.
      Builder.AddCustomAttributes("BELVIVAN.Core.C1HeaderedContentControl",
        new FeatureAttribute(typeof(ContentControlInitializer)));
    }
  }


  /// <summary>
  /// Clears Content so a new control starts with no content and Content is not treated as set.
  /// </summary>
  internal class ContentControlInitializer : DefaultInitializer
  {
    public override void InitializeDefaults(ModelItem item)
    {
      base.InitializeDefaults(item);
      // Clearing leaves Content unset even if the base defaults gave it a value, which is what
      // lets the parent adapter's IsSet check pass.
      item.Properties["Content"].ClearValue();
    }
  }

  internal class C1PathIconInitializer : DefaultInitializer
  {
    public override void InitializeDefaults(ModelItem icon, EditingContext context)
    {
      // Base defaults are applied before Data is written, so the sample geometry replaces any
      // default value rather than being overwritten by it.
      base.InitializeDefaults(icon, context);
      // Data receives path markup as a string; changing this string changes only the shape a newly
      // created icon starts with.
      icon.Properties["Data"].SetValue("M32.412212,58.176872c-0.677982,-0.06625 -1.366756,-0.297276 -2.017065,-0.676888c-0.200018,-0.116734 -2.902596,-1.667976 -4.796572,-2.753304c-0.264153,-0.151291 -0.719713,-0.412655 -1.012379,-0.580631c-0.292667,-0.168064 -0.63718,-0.36554 -0.765703,-0.438782c-0.219835,-0.125584 -5.347155,-3.067684 -5.879242,-3.373798c-0.135632,-0.077965 -0.667099,-0.382736 -1.181047,-0.677139c-0.513943,-0.294323 -1.080452,-0.61974 -1.258905,-0.722988c-0.178451,-0.103161 -0.8676,-0.498455 -1.531455,-0.878323c-0.663845,-0.379784 -1.306285,-0.761169 -1.427633,-0.847557c-0.25574,-0.181889 -0.667717,-0.569172 -0.882083,-0.829273c-0.580143,-0.70377 -0.949907,-1.604931 -1.037674,-2.528938c-0.037495,-0.394619 -0.037495,-20.585094 0,-20.979794c0.087767,-0.924004 0.457531,-1.825085 1.037674,-2.528938c0.22946,-0.278305 0.63508,-0.654802 0.911593,-0.846041c0.218572,-0.151209 0.907721,-0.552063 3.526595,-2.051134c0.335489,-0.192083 0.826075,-0.473507 1.090197,-0.625422c0.941671,-0.541693 6.312557,-3.624521 6.631983,-3.806658c0.128523,-0.073268 0.385483,-0.220386 0.571033,-0.326912c0.185637,-0.106535 1.365337,-0.783471 2.621721,-1.504301c2.622217,-1.504552 2.838457,-1.62871 3.293846,-1.891533c0.4191,-0.241785 0.737606,-0.392265 1.05168,-0.496702c0.984196,-0.327308 1.970741,-0.3311 2.952515,-0.011336c0.378796,0.123358 0.657082,0.258921 1.335567,0.650731c0.503056,0.290518 2.989643,1.717714 4.461594,2.560849c0.264069,0.151275 0.719711,0.41258 1.012379,0.580684c0.292583,0.168097 0.596375,0.34237 0.674809,0.387267c0.078518,0.044907 1.404301,0.805586 2.946075,1.690415c1.541859,0.884822 2.867641,1.645475 2.946075,1.690342c0.078606,0.044872 0.446529,0.256088 0.817715,0.469358c0.371189,0.213314 0.86755,0.498026 1.103191,0.632881c0.235554,0.134769 0.959782,0.550205 1.609337,0.923244c0.649551,0.372957 1.291916,0.741783 1.427631,0.819408c0.725651,0.415855 1.282555,0.926952 1.693794,1.554871c0.415169,0.633644 0.673054,1.370625 0.745132,2.128927c0.03746,0.394617 0.03746,20.585169 0,20.97978c-0.087887,0.924007 -0.457649,1.825172 -1.037716,2.528946c-0.21624,0.262207 -0.627228,0.647388 -0.886951,0.830956c-0.124008,0.087574 -0.766369,0.469124 -1.427635,0.847813c-0.661175,0.378693 -1.348106,0.773048 -1.526554,0.876389c-0.17844,0.103245 -0.745045,0.428665 -1.258884,0.722988c-0.514008,0.294403 -1.04541,0.599091 -1.181126,0.677052c-0.135544,0.078049 -1.654076,0.949123 -3.374374,1.935833c-1.720303,0.986629 -3.279636,1.881134 -3.465271,1.987835c-0.185547,0.106537 -0.553558,0.317757 -0.817627,0.469296c-0.264069,0.151455 -0.672886,0.386021 -0.90844,0.52113c-0.235558,0.135189 -1.263489,0.725174 -2.284313,1.311119c-1.020657,0.586025 -1.962212,1.115921 -2.092072,1.177528c-0.722973,0.343376 -1.613102,0.498714 -2.411415,0.42075l0,0l0,0l0,0zm-2.503145,-12.507652c0.18572,-0.093639 0.292669,-0.238693 0.372274,-0.504776c0.10745,-0.358883 0.49486,-1.649269 0.698807,-2.327419c0.392759,-1.305725 0.528893,-2.202675 0.461245,-3.038265c-0.067482,-0.832638 -0.232126,-1.454235 -0.559916,-2.113079c-0.264236,-0.531075 -0.569197,-0.938843 -0.991558,-1.32579c-0.649895,-0.595383 -0.99457,-1.396835 -0.994736,-2.313507c-0.000336,-1.110188 0.516346,-2.22518 1.423452,-3.071814c0.809687,-0.755606 1.824572,-1.232988 2.87232,-1.350901c0.524963,-0.059086 0.828922,-0.14463 1.230545,-0.346155c0.344177,-0.172869 0.685928,-0.512024 0.858856,-0.852701c0.039803,-0.078384 0.173508,-0.478985 0.297264,-0.890461c0.123756,-0.411642 0.324356,-1.079254 0.445858,-1.483818c0.121418,-0.404474 0.306713,-1.019833 0.411655,-1.367676c0.852669,-2.824013 0.852753,-2.82452 0.833271,-2.950188c-0.041645,-0.267014 -0.216324,-0.479237 -0.456478,-0.554504c-0.130447,-0.040878 -0.598381,-0.100719 -1.061295,-0.135612c-0.525215,-0.039528 -1.948082,-0.0177 -2.404476,0.036831c-1.447701,0.173374 -2.649393,0.464996 -3.891644,0.944572c-2.180876,0.841908 -4.085976,2.090494 -5.703007,3.737904c-0.820808,0.836262 -1.429472,1.607124 -2.051182,2.598389c-1.016727,1.620865 -1.69672,3.552399 -1.894228,5.380348c-0.075678,0.701077 -0.08111,1.789516 -0.012041,2.438587c0.251944,2.366528 1.279793,4.55698 2.935205,6.255051c1.684845,1.728241 3.930862,2.841629 6.633104,3.288082c0.03554,0.005985 0.141567,0.01239 0.235304,0.014244c0.139143,0.002953 0.196592,-0.009521 0.311398,-0.067341l0,0l0,0zm4.519625,-0.226387c0.25111,-0.051834 0.569279,-0.14185 1.059208,-0.299545c1.684425,-0.54237 3.266338,-1.359077 4.685356,-2.419117c0.762775,-0.569675 1.888542,-1.623985 2.483578,-2.325733c1.433655,-1.691406 2.430565,-3.579788 2.9286,-5.548409c0.284389,-1.123756 0.375534,-1.85231 0.374447,-2.993172c-0.001171,-1.226833 -0.118404,-2.030817 -0.468433,-3.212814c-0.207798,-0.701752 -0.668289,-1.709702 -1.090565,-2.387005c-0.457233,-0.733608 -1.012714,-1.41555 -1.650059,-2.025764c-0.430557,-0.412148 -0.658421,-0.564035 -1.053104,-0.701412c-0.249939,-0.086981 -0.256378,-0.08791 -0.628819,-0.078644c-0.335815,0.008343 -0.394096,0.016605 -0.54018,0.077377c-0.412994,0.171764 -0.73518,0.520622 -0.922989,0.999523c-0.066395,0.169075 -0.113388,0.322809 -0.872818,2.851414c-0.230206,0.766392 -0.517105,1.721581 -0.6376,2.12252c-0.120579,0.400938 -0.319344,1.062904 -0.441673,1.471006c-0.122337,0.407932 -0.308224,1.026321 -0.41325,1.374083c-0.188896,0.626144 -0.422691,1.404339 -0.856678,2.851494c-0.298691,0.996071 -0.625977,2.085857 -0.844723,2.812809c-0.277199,0.921474 -0.634167,2.108616 -0.829922,2.761143c-0.097919,0.326431 -0.364998,1.214779 -0.593277,1.974178c-0.631577,2.100525 -0.606411,2.008743 -0.590607,2.149155c0.017395,0.154411 0.131119,0.365875 0.241829,0.449825c0.095993,0.072735 0.26733,0.132072 0.389076,0.134598c0.045494,0.001015 0.168159,-0.015926 0.272602,-0.037502l0,0l0,0l0,-0.000004l0,-0.000004z");
    }
  }

  internal class C1BitmapIconInitializer : DefaultInitializer
  {
    public override void InitializeDefaults(ModelItem icon, EditingContext context)
    {
      // Only the base defaults run, so Source stays unset and a new bitmap icon starts with no
      // image.
      base.InitializeDefaults(icon, context);
    }
  }

  internal class C1PolygonIconInitializer : DefaultInitializer
  {
    public override void InitializeDefaults(ModelItem icon, EditingContext context)
    {
      base.InitializeDefaults(icon, context);
      // Points is written as space-separated x,y pairs, the same text the untyped string editor
      // registered for Points displays and edits.
      icon.Properties["Points"].SetValue("1502.13,0 1502.13,97.586 1658.97,97.586 1354.679,894.543 1160.577,894.543 1160.577,992.129 1615.981,992.129 1615.981,894.543 1459.14,894.543 1763.431,97.586 1957.534,97.586 1957.534,0");
    }
  }

  internal class C1FontIconInitializer : DefaultInitializer
  {
    public override void InitializeDefaults(ModelItem icon, EditingContext context)
    {
      base.InitializeDefaults(icon, context);
      // FontFamily and Text are set together as one default: Text is a single escaped character,
      // and which symbol it shows depends on the font family chosen here, so change both as a
      // pair.
      icon.Properties["FontFamily"].SetValue("Segoe MDL2 Assets");
      icon.Properties["Text"].SetValue("\xED54");
    }
  }

  internal class C1CompositeIconInitializer : DefaultInitializer
  {
    public override void InitializeDefaults(ModelItem icon, EditingContext context)
    {
      base.InitializeDefaults(icon, context);

      // ModelFactory.CreateItem needs the EditingContext, which is why these initializers override
      // the two-argument InitializeDefaults; the one-argument override in
      // ContentControlInitializer would have no context to pass. Both children are fully
      // configured in the model before being attached below.
      var item1 = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
      item1.Properties["ViewBox"].SetValue("1811,257,419,443");
      item1.Properties["Data"].SetValue("M1863.146,512.188l-7.173,81.357l-47.076,47.076l72.528,30.103l24.709-24.709l83.479-7.36l240.154-259.953  L2123.1,272.034L1863.146,512.188z M1952.711,617.908l-36.82,3.202l-35.2-35.199l3.202-36.821L1952.711,617.908z M2188.274,379.068  l-207.841,227.641l-85.342-85.342l227.641-207.841L2188.274,379.068z");
      
      var item2 = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PolygonIcon"));
      item2.Properties["ViewBox"].SetValue("0,0,16,16");
      item2.Properties["Points"].SetValue("0,12.778 16,12.778 16,16 0,16");
      // Only the polygon child gets an explicit Foreground; the path child keeps its default.
      item2.Properties["Foreground"].SetValue("Yellow");

      // item2 is added before item1, so the polygon comes first in the Content collection and the
      // path second; swapping these two lines reverses that order.
      icon.Content.Collection.Add(item2);
      icon.Content.Collection.Add(item1);
    }
  }
}
