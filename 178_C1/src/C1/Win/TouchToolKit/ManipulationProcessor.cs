/*
 * Turns pointer contacts into manipulation events. The shift of the contacts' average point and
 * their spread and angle between two steps yield translation, scale, expansion and rotation, and
 * each phase goes to dispatcher.ab with a ManipulationEventKind. State moves from None to Starting
 * in BeginManipulation, then to Manipulating on the first applied step or a second contact, then
 * optionally to Inertia, where a WinForms Timer drives ProcessInertia. Complete returns the state
 * to None and resets the totals. AddContact must precede OnPointerDown, which reads the first
 * stored contact.
 */
namespace C1.Win.TouchToolKit
{
  #region Using Directives

  using System;
  using System.Drawing;
  using System.Windows.Forms;

  #endregion

  internal class ManipulationProcessor
  {
    /// <summary>
    /// Set from the horizontal result of AngleClassifier on a lone starting contact's moves, and
    /// cleared when a second contact is added or on Complete.
    /// </summary>
    private bool isSingleTouch;

    internal bool IsSingleTouch()
    {
      return this.isSingleTouch;
    }
    private void SetSingleTouch(bool value)
    {
      this.isSingleTouch = value;
    }
    /// <summary>
    /// Set from the vertical result of AngleClassifier on a lone starting contact's moves, and
    /// cleared the same way as isSingleTouch.
    /// </summary>
    private bool isHoldPending;

    internal bool IsHoldPending()
    {
      return this.isHoldPending;
    }
		private void SetHoldPending(bool value)
		{
			this.isHoldPending = value;
		}
    private EventDispatcher dispatcher;
    /// <summary>
    /// Running totals since the last Complete. Translations add, scale multiplies from 1, rotation
    /// adds in degrees, and expansion adds; GetCumulative truncates X and Y to int.
    /// </summary>
    private double cumulativeX;
    private double cumulativeY;
    private double cumulativeScale = 1;
    private double cumulativeRotation;
    private double cumulativeExpansion;
    /// <summary>
    /// Center of the contacts at the last applied step. ProcessInertia advances it by each inertial
    /// move, and Complete rounds it into the Completed args.
    /// </summary>
    private System.Drawing.PointF lastPosition;
    private ContactCollection contacts = new ContactCollection();
    /// <summary>
    /// Mean current distance of qualifying contacts from the center, taken from the last
    /// multi-touch scale step. ProcessInertia derives inertial scale from it and grows it by each
    /// expansion delta; 0 means no inertial scaling.
    /// </summary>
    private double averageRadius;
    /// <summary>
    /// Contacts closer than 20 pixels to the center or pivot are left out of scale and rotation,
    /// because small radii make length ratios and angles swing widely for tiny moves.
    /// </summary>
    private double minRadius = 20;
    private PointerDeviceType deviceType;
    /// <summary>
    /// Ticks of the last contact add or applied step; OnPointerMove drops any move that comes less
    /// than 20000 ticks after it.
    /// </summary>
    private long lastTicks;
    private ManipulationState state;
    /// <summary>
    /// Comes from the Starting args and counts only when it is non-null and its Radius isn't NaN
    /// (see HasPivot).
    /// </summary>
    private ManipulationPivot pivot;
    /// <summary>
    /// Modes accepted from the Starting args. Complete resets this to None, and OnPointerMove
    /// ignores every move while it is None.
    /// </summary>
    private ManipulationModes modes;
    /// <summary>
    /// Holds the last ten applied steps; StartInertia and Complete read it to get velocities.
    /// </summary>
    private VelocityHistory velocityHistory = new VelocityHistory();
    /// <summary>
    /// Non-null only during inertia; Complete stops and disposes it.
    /// </summary>
    private Timer inertiaTimer;
    /// <summary>
    /// Holds Completed args for FlushPendingCompletion, which hands them to dispatcher.ab and
    /// clears the field.
    /// </summary>
    private TouchRoutedEventArgs pendingCompletion;

    /// <summary>
    /// Returns None when idle. While a lone contact is still Starting, it also returns None if
    /// neither translate mode is set or if PointHelper.a is true for the pointer's live position
    /// and its start point. Every other case returns Manipulation.
    /// </summary>
    public GestureKind ClassifyContact()
    {
      if (this.state == ManipulationState.None)
      {
        return GestureKind.None;
      }

      if (this.state == ManipulationState.Starting && this.contacts.Count() == 1)
      {
        if ((!this.HasMode(ManipulationModes.TranslateX)) &&
          (!this.HasMode(ManipulationModes.TranslateY)))
        {
          return GestureKind.None;
        }

        Contact firstContact = this.contacts.GetAt(0);

        // Reads the pointer's current pixel location from the OS by contact id instead of using
        // the stored points, then converts it with ConvertPoint.
        NativeMethods.PointerInfo pointerInfo;
        NativeMethods.GetPointerInfo(firstContact.Id(), out pointerInfo);
        System.Drawing.Point position = new Point(pointerInfo.ptPixelLocation.x, pointerInfo.ptPixelLocation.y);
        position = NativeMethods.ConvertPoint(null, position);
        if (PointHelper.a(position, firstContact.StartPoint()))
        {
          return GestureKind.None;
        }
      }
      return GestureKind.Manipulation;
    }
    /// <summary>
    /// The Mode from the last Starting args, even when that Mode is None. Complete does not reset
    /// it, unlike modes.
    /// </summary>
    public ManipulationModes ActiveModes()
    {
      return this.activeModes;
    }
		private void SetActiveModes(ManipulationModes value)
		{
			this.activeModes = value;
		}
    public bool IsInertiaActive()
    {
      return this.state == ManipulationState.Inertia;
    }

    public ManipulationProcessor(EventDispatcher dispatcher)
    {
      this.dispatcher = dispatcher;
    }

    private ManipulationModes activeModes;

    /// <summary>
    /// Stores a new contact with its start and last point both at position. A second contact turns
    /// off the single-touch and hold flags and, while Starting, switches straight to Manipulating.
    /// </summary>
    public void AddContact(uint id, Point position, long ticks, PointerDeviceType pointerType)
    {
      Contact item = new Contact(id);
      item.SetLastPoint(position);
      item.SetStartPoint(position);
      this.contacts.Add(item);
      this.lastTicks = ticks;

      if (this.contacts.Count() > 1)
      {
        this.SetSingleTouch(false);
        this.SetHoldPending(false);

        if (this.state == ManipulationState.Starting)
        {
          this.StartManipulation(pointerType);
        }
      }
    }

    /// <summary>
    /// Only the first contact of an idle processor begins a manipulation. The start position is the
    /// first stored contact's start point, so AddContact has to run first.
    /// </summary>
    public void OnPointerDown(uint id, System.Drawing.Point position, int contactCount, long ticks, PointerDeviceType pointerType)
    {
      if (state == ManipulationState.None && contactCount == 1)
      {
        BeginManipulation(this.contacts.GetAt(0).StartPoint(), pointerType);
      }
    }

    public void OnPointerMove(uint id, System.Drawing.Point position, long ticks, PointerDeviceType pointerType)
    {
      if (modes == ManipulationModes.None)
      {
        return;
      }

      // Moves from pointers that were not added through AddContact are ignored.
      if (!contacts.ContainsId(id))
      {
        return;
      }

			// A lone starting contact must have a translate mode or a usable pivot. Moves where
			// PointHelper.a is true against its start point are dropped; any other move sets the
			// direction flags from the absolute offset.
			if (this.state == ManipulationState.Starting && this.contacts.Count() == 1)
			{
				var hasPivot = this.HasPivot();

				if ((!this.HasMode(ManipulationModes.TranslateX)) && 
          (!this.HasMode(ManipulationModes.TranslateY)) && 
          (!hasPivot))
				{
					return;
				}

				if (!PointHelper.a(position, this.contacts.FindById(id).StartPoint()))
				{
					var x = System.Math.Abs(position.X - this.contacts.FindById(id).StartPoint().X);
					var y = System.Math.Abs(position.Y - this.contacts.FindById(id).StartPoint().Y);
					this.UpdateDirection(x, y);
				}
				else
				{
					return;
				}
			}
			// A move less than 200*100 = 20000 ticks after lastTicks is dropped rather than
			// queued. Each applied step therefore spans at least 20000 ticks, so velocity samples
			// never have a zero interval.
			if (ticks - this.lastTicks < 200 * 100)
      {
        return;
      }

      // Overwrites any earlier pending point, so only the latest position of each contact counts
      // in the next step.
      this.contacts.FindById(id).SetPendingPoint(position);

      // With several contacts, the step waits until each contact has a pending point, so both
      // centers are averaged over the same contacts. lastTicks is not advanced while waiting.
      if (this.contacts.Count() > 1)
      {
        foreach (Contact touch in this.contacts)
        {
          // 小于两个，需要忽略。就会导致跳动了。
          Point? pending = touch.PendingPoint();
          if (!pending.HasValue)
            return;
        }
      }

			this.ApplyManipulation(ticks, pointerType);

			lastTicks = ticks;

			// Every contact has a pending point here: a lone contact's was just set, and with
			// several the check above returned otherwise. If the step completed the manipulation,
			// contacts are already cleared and this loop does nothing.
			foreach (Contact touch in this.contacts)
			{
				Point? pending = touch.PendingPoint();
				touch.SetLastPoint(pending.Value);
				pending = null;
				touch.SetPendingPoint(pending);
			}
		}

    /// <summary>
    /// Hands held args to dispatcher.ab only when they are ManipulationCompletedEventArgs, and
    /// clears the field either way.
    /// </summary>
    public void FlushPendingCompletion(uint id, PointerDeviceType pointerType)
    {
      if (this.pendingCompletion != null)
      {
        if (this.pendingCompletion is ManipulationCompletedEventArgs)
        {
          dispatcher.ab(ManipulationEventKind.Completed, this.pendingCompletion);
        }

        this.pendingCompletion = null;
      }
    }



    /// <summary>
    /// Lifting the last contact while Manipulating starts inertia if any inertia mode is set,
    /// otherwise it completes with an event; with contacts remaining, the manipulation continues.
    /// Lifting during Starting completes silently, and lifting during Inertia (a contact added
    /// after inertia began) completes with an event.
    /// </summary>
    public void OnPointerUp(uint id, PointerDeviceType pointerType)
    {
      if (!this.contacts.ContainsId(id))
      {
        return;
      }

      this.contacts.RemoveById(id);

      if (state == ManipulationState.Manipulating)
      {
        if (this.contacts.Count() == 0)
        {
          if (this.HasMode(ManipulationModes.TranslateInertia) ||
            this.HasMode(ManipulationModes.ScaleInertia) ||
            this.HasMode(ManipulationModes.RotateInertia))
          {
            this.StartInertia();
          }
          else
          {
            this.Complete(true);
          }

        }
      }
      else
      {

        if (this.state == ManipulationState.Manipulating || this.state == ManipulationState.Inertia)
        {
          this.Complete(true);
        }
        else if (state == ManipulationState.Starting)
        {
          this.Complete(false);
        }
      }
    }

    /// <summary>
    /// Translation is the shift of the contacts' average point, truncated to whole pixels each
    /// step, so sub-pixel shifts are not carried over. Every step updates the totals and history.
    /// Delta is dispatched only in Starting or Manipulating.
    /// </summary>
    private void ApplyManipulation(long ticks, PointerDeviceType pointerType)
    {
      int translationX;
      int translationY;
      System.Drawing.Point point;
      this.ComputeTranslation(out translationX, out translationY, out point);

      double expansion;
      double scale;
      double rotation;
      this.ComputeTransform(out rotation, out scale, out expansion);

      this.cumulativeX += translationX;
      this.cumulativeY += translationY;
      this.cumulativeScale *= scale;
      this.cumulativeRotation += rotation;
      this.cumulativeExpansion += expansion;

      // Timestamp holds the interval since the previous applied step, not an absolute time;
      // VelocityHistory divides each delta by it.
      velocityHistory.Push(new VelocitySample()
      {
        Timestamp = ticks - this.lastTicks,
        DeltaX = translationX,
        DeltaY = translationY,
        RotationDelta = rotation,
        ExpansionDelta = expansion,
      });

      this.deviceType = pointerType;
      this.lastPosition = point;

      if (state == ManipulationState.Starting || state == ManipulationState.Manipulating)
      {
        // The first applied step switches to Manipulating. If the Started handler completed the
        // args, everything has already been reset and no Delta is sent.
        if (state == ManipulationState.Starting)
        {
          if (StartManipulation(pointerType))
            return;
        }

        ManipulationDelta delta = new ManipulationDelta
        {
          Expansion = (float)expansion,
          Rotation = (float)rotation,
          Scale = (float)scale,
          Translation = new System.Drawing.Point(translationX, translationY)
        };

        ManipulationVelocities velocities = new ManipulationVelocities(this.velocityHistory);

        // isInertia is false because this path carries live input; ProcessInertia passes true.
        ManipulationDeltaEventArgs args = new ManipulationDeltaEventArgs(this.GetCumulative(), delta, false, point, pointerType, velocities);
        this.dispatcher.ab(ManipulationEventKind.Delta, args);
        if (args.IsComplete)
        {
          Complete(true);
        }
      }
    }

    /// <summary>
    /// Switches to Manipulating before dispatching Started, passing the contact count and the first
    /// contact's start point. Returns true when the handler completed the args, by which point
    /// Complete has reset all state.
    /// </summary>
    private bool StartManipulation(PointerDeviceType pointerType)
    {
      this.state = ManipulationState.Manipulating;
      ManipulationStartedEventArgs args = new ManipulationStartedEventArgs(this.contacts.Count(), this.GetCumulative(), this.contacts.GetAt(0).StartPoint(), pointerType);
      this.dispatcher.ab(ManipulationEventKind.Started, args);
      if ((args != null) && args.IsComplete)
      {
        this.Complete(true);
        return true;
      }
      return false;
    }

    private void UpdateDirection(int x, int y)
    {
      bool horizontal;
      bool vertical;
      // x and y are absolute offsets, so the angle lies between 0 and 90 degrees. For example,
      // (10, 2) is about 11 degrees and sets single-touch, (1, 10) is about 84 degrees and sets
      // hold, and (10, 10) sets neither.
      AngleClassifier.ClassifyAngle(x, y, out horizontal, out vertical);

      this.SetSingleTouch(horizontal);
      this.SetHoldPending(vertical);
    }

    /// <summary>
    /// For example, centers (10.6, 5) then (13.4, 5) give translation (2, 0), truncated from 2.8,
    /// and position (13, 5).
    /// </summary>
    private void ComputeTranslation(out int translationX, out int translationY, out System.Drawing.Point position)
    {
      translationX = 0;
      translationY = 0;

      System.Drawing.PointF currentCenter;
      System.Drawing.PointF previousCenter;
      this.GetCenters(out currentCenter, out previousCenter);

      position = new Point((int)currentCenter.X, (int)currentCenter.Y);
      translationX = (int)(currentCenter.X - previousCenter.X);
      translationY = (int)(currentCenter.Y - previousCenter.Y);
    }

    /// <summary>
    /// A single contact with Rotate and a usable pivot rotates about the pivot. With several
    /// contacts, the multi-touch result replaces all three values. Rotation arrives in radians and
    /// leaves in degrees, and scale stays 1 when nothing applies.
    /// </summary>
    private void ComputeTransform(out double rotation, out double scale, out double expansion)
    {
      rotation = 0.0;
      scale = 1.0;
      expansion = 0.0;


      if (this.HasMode(ManipulationModes.Rotate) && this.contacts.Count() == 1 && this.HasPivot())
      {
        rotation = ComputePivotRotation(this.contacts.GetAt(0).PendingPoint().Value, this.contacts.GetAt(0).LastPoint(), this.pivot);
      }

      if (this.contacts.Count() > 1)
      {
        this.ComputeMultiTouchTransform(out rotation, out scale, out expansion);
      }

      rotation = rotation / Math.PI * 180;
    }

    /// <summary>
    /// Scale is the ratio of summed radii around the center between the two steps, and expansion is
    /// the mean change in radius. Rotation is the mean angle each contact swept about the pivot or,
    /// without one, about the center. For example, (0,0) and (100,0) moving to (-10,0) and (110,0)
    /// give radii 50 and 60, scale 120/100 = 1.2, expansion 20/2 = 10, averageRadius 60 and
    /// rotation 0.
    /// </summary>
    private void ComputeMultiTouchTransform(out double rotation, out double scale, out double expansion)
    {
      System.Drawing.PointF currentCenter;
      System.Drawing.PointF previousCenter;
      this.GetCenters(out currentCenter, out previousCenter);

      bool hasPivot = this.HasPivot();
      System.Drawing.Point center = (hasPivot ? this.pivot.Center : System.Drawing.Point.Empty);

      rotation = 0.0;
      scale = 1.0;
      expansion = 0.0;

      int rotationCount = 0;

      int scaleCount = 0;
      double currentLengthSum = 0.0;
      double previousLengthSum = 0.0;
      for (int i = 0; i < this.contacts.Count(); i++)
      {
        Point currentPoint = this.contacts.GetAt(i).PendingPoint().Value;
        Point previousPoint = this.contacts.GetAt(i).LastPoint();

        var currentLength = Distance(currentPoint, currentCenter);
        double previousLength = Distance(previousPoint, previousCenter);
        PointF previousVector = (hasPivot
                             ? new PointF((float)(previousPoint.X - center.X),
                                          (float)(previousPoint.Y - center.Y))
                             : new PointF(previousPoint.X - previousCenter.X, previousPoint.Y - previousCenter.Y));
        PointF currentVector = (hasPivot
                             ? new PointF((float)(currentPoint.X - center.X),
                                          (float)(currentPoint.Y - center.Y))
                             : new PointF(currentPoint.X - currentCenter.X, currentPoint.Y - currentCenter.Y));

        double previousPivotDistance = Distance(previousPoint, center);
        double currentPivotDistance = Distance(currentPoint, center);

        // Only contacts at least minRadius from the center in both steps count toward scale;
        // rotation additionally needs the pivot-distance checks.
        if (previousLength >= minRadius && currentLength >= minRadius)
        {
          scaleCount++;
          currentLengthSum += currentLength;
          previousLengthSum += previousLength;

          if ((!hasPivot || previousPivotDistance >= minRadius) && currentPivotDistance >= minRadius)
          {
            var angle = ComputeAngle(previousVector, currentVector);
            rotation += angle;
            rotationCount++;
          }
        }
      }

      // Rotation and scale are discarded unless their mode is set, even when contacts qualified.
      if (rotationCount > 0 && this.HasMode(ManipulationModes.Rotate))
      {
        rotation = rotation / rotationCount;
      }
      else
      {
        rotation = 0.0;
      }

      if (scaleCount > 0 && (this.HasMode(ManipulationModes.Scale)))
      {
        scale = currentLengthSum / previousLengthSum;
        expansion = (currentLengthSum - previousLengthSum) / scaleCount;
        // Becomes the base radius for inertial scaling. When no contact qualifies or Scale is off,
        // it drops to 0 instead, which turns inertial scaling off.
        averageRadius = currentLengthSum / scaleCount;
      }
      else
      {
        averageRadius = 0.0;
      }
    }

    /// <summary>
    /// The angle the contact swept about the pivot center is scaled by (distance / Radius)^4,
    /// capped at 1. For example, a contact at half the radius turns the result by 1/16 of its swept
    /// angle. A NaN angle yields 0.
    /// </summary>
    private static double ComputePivotRotation(PointF current, PointF previous, ManipulationPivot pivot)
    {
      System.Drawing.PointF pivotCenter = new System.Drawing.PointF(pivot.Center.X, (float)pivot.Center.Y);

      var length = Distance(previous, pivotCenter);

      PointF previousVector = new PointF(previous.X - pivotCenter.X, previous.Y - pivotCenter.Y);
      PointF currentVector = new PointF(current.X - pivotCenter.X, current.Y - pivotCenter.Y);

      var ratio = (float)Math.Min(1, Math.Pow(length / pivot.Radius, 4));

      var angle = ComputeAngle(previousVector, currentVector);

      if (double.IsNaN(angle))
      {
        return 0.0;
      }

      return angle * ratio;
    }

    /// <summary>
    /// Signed angle in radians, wrapped into [-π, π] so the shorter way round is taken. For
    /// example, from 170° to -170° gives +20° rather than -340°. The result passes through float.
    /// </summary>
    public static double ComputeAngle(PointF from, PointF to)
    {
      double x = Math.Atan2(to.Y, to.X) - Math.Atan2(from.Y, from.X);
      if (x > Math.PI)
      {
        x -= Math.PI * 2d;
      }
      else if (x < (-Math.PI))
      {
        x += Math.PI * 2d;
      }
      return ((float)x);
    }

    private bool HasMode(ManipulationModes mode)
    {
      return ((modes & mode) != ManipulationModes.None);
    }

    private static double Distance(PointF from, PointF to)
    {
      float dx = to.X - from.X;
      float dy = to.Y - from.Y;
      return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Averages LastPoint for the previous center and PendingPoint for the current center over all
    /// contacts. Every contact needs a pending point, otherwise Value throws
    /// InvalidOperationException.
    /// </summary>
    private void GetCenters(out PointF currentCenter, out PointF previousCenter)
    {
      float previousX = 0f;
      float previousY = 0f;
      float currentX = 0f;
      float currentY = 0f;
      float count = this.contacts.Count();
      foreach (Contact contact in this.contacts)
      {
        previousX += contact.LastPoint().X;
        previousY += contact.LastPoint().Y;
        currentX += contact.PendingPoint().Value.X;
        currentY += contact.PendingPoint().Value.Y;
      }
      previousCenter = new PointF(previousX / count, previousY / count);
      currentCenter = new PointF(currentX / count, currentY / count);
    }

    private bool HasPivot()
    {
      return this.pivot != null && !double.IsNaN(this.pivot.Radius);
    }

    /// <summary>
    /// Ends any phase. It notes whether the state was Inertia, sets None, and stops and disposes
    /// the timer. It then optionally builds Completed args from the totals before they are reset.
    /// Finally it clears the history, contacts, pivot, totals, flags and modes, so later moves are
    /// ignored until the next BeginManipulation.
    /// </summary>
    public void Complete(bool raiseEvent = true)
    {
      bool isInertia = (state == ManipulationState.Inertia);
      this.state = ManipulationState.None;

      if (this.inertiaTimer != null)
      {
        this.inertiaTimer.Stop();
        this.inertiaTimer.Dispose();
        this.inertiaTimer = null;
      }



      if (raiseEvent)
      {
        ManipulationCompletedEventArgs completedArgs = new ManipulationCompletedEventArgs(this.GetCumulative(), isInertia, System.Drawing.Point.Round(this.lastPosition), this.deviceType, new ManipulationVelocities(this.velocityHistory));

        if (IsInertiaActive())
        {
          pendingCompletion = completedArgs;
        }
        else
        {

          this.dispatcher.ab(ManipulationEventKind.Completed, completedArgs);
        }

      }



      this.velocityHistory.Clear();
      this.contacts.Clear();

      this.pivot = null;
      this.cumulativeX = 0;
      this.cumulativeY = 0;
      this.cumulativeScale = 1;
      this.cumulativeRotation = 0;
      this.cumulativeExpansion = 0;
      this.SetSingleTouch(false);
      this.SetHoldPending(false);

      this.modes = ManipulationModes.None;
    }

    /// <summary>
    /// Offers the current modes and the start position to the Starting handler. If the handler
    /// returns Mode None, the manipulation aborts through Complete(false) with no Completed event.
    /// Otherwise the chosen modes and pivot are kept and the state becomes Starting.
    /// </summary>
    private bool BeginManipulation(System.Drawing.Point position, PointerDeviceType pointerType)
    {
      ManipulationStartingEventArgs args = new ManipulationStartingEventArgs(this.modes, null, position, pointerType);
      this.dispatcher.ab(ManipulationEventKind.Starting, args);

      this.SetActiveModes(args.Mode);
      if (args.Mode == ManipulationModes.None)
      {
        this.Complete(false);
        return false;
      }

      this.modes = args.Mode;
      this.pivot = args.Pivot;
      this.state = ManipulationState.Starting;

      return true;
    }

    /// <summary>
    /// Seeds each velocity from the history only when its inertia mode is set. If all of them are
    /// zero, it completes at once with isInertia false. Otherwise the InertiaStarting handler may
    /// replace the behaviors before the timer starts.
    /// </summary>
    private void StartInertia()
    {
      InertiaTickHandler handler = new InertiaTickHandler();
      handler.Owner = this;
      handler.InertiaState = new InertiaState();
      InertiaState inertia = handler.InertiaState;
      ManipulationVelocities velocities = new ManipulationVelocities(this.velocityHistory);
      inertia.VelocityX = this.HasMode(ManipulationModes.TranslateInertia)
                                  ? velocities.Linear.X : 0f;
      inertia.VelocityY = this.HasMode(ManipulationModes.TranslateInertia)
                                  ? velocities.Linear.Y : 0f;
      inertia.ExpansionVelocity = this.HasMode(ManipulationModes.ScaleInertia)
                                  ? velocities.Expansion : 0f;
      inertia.RotationVelocity = this.HasMode(ManipulationModes.RotateInertia)
                                  ? velocities.Angular : 0f;

      if (inertia.VelocityX == 0 &&
        inertia.VelocityY == 0 &&
        inertia.ExpansionVelocity == 0 &&
        inertia.RotationVelocity == 0)
      {
        this.Complete(true);
        return;
      }
      inertia.TranslationBehavior = new InertiaTranslationBehavior(inertia.VelocityX, inertia.VelocityY);
      inertia.ExpansionBehavior = new InertiaExpansionBehavior(inertia.ExpansionVelocity);
      inertia.RotationBehavior = new InertiaRotationBehavior(inertia.RotationVelocity);

      velocities = new ManipulationVelocities(inertia.VelocityX, inertia.VelocityY, inertia.RotationVelocity, inertia.ExpansionVelocity);
      ManipulationInertiaStartingEventArgs args = new ManipulationInertiaStartingEventArgs(this.GetCumulative(), default(ManipulationDelta), this.deviceType, velocities, inertia.ExpansionBehavior, inertia.RotationBehavior, inertia.TranslationBehavior);
      this.dispatcher.ab(ManipulationEventKind.InertiaStarting, args);

      inertia.TranslationBehavior = args.TranslationBehavior;
      inertia.ExpansionBehavior = args.ExpansionBehavior;
      inertia.RotationBehavior = args.RotationBehavior;
      // Fallback decelerations apply to behaviors left at or below zero. For translation, the
      // fallback is used only when both axes are at or below zero.
      if (inertia.TranslationBehavior.XDeceleration <= 0 && inertia.TranslationBehavior.YDeceleration <= 0)
      {
        inertia.TranslationBehavior.DecelerationInternal = 0.0096;
      }
      if (inertia.ExpansionBehavior.DecelerationInternal <= 0)
      {
        inertia.ExpansionBehavior.DecelerationInternal = 0.002;
      }
      if (inertia.RotationBehavior.DecelerationInternal <= 0.0)
      {
        inertia.RotationBehavior.DecelerationInternal = 0.003;
      }
      // DateTime ticks are 100 ns each, so ProcessInertia's division by 10000 measures elapsed
      // time in milliseconds.
      long ticks = DateTime.UtcNow.Ticks;
      inertia.StartTicks = ticks;
      inertia.LastTicks = ticks;
      this.state = ManipulationState.Inertia;
      this.inertiaTimer = new Timer();
      // WinForms timers fire more coarsely than 1 ms. ProcessInertia measures the real elapsed
      // ticks, so the motion's pace does not depend on the tick rate.
      this.inertiaTimer.Interval = 1;
      this.inertiaTimer.Start();
      this.inertiaTimer.Tick += handler.OnTick;

    }

    
    /// <summary>
    /// Moves velocity toward zero by deceleration × elapsed / 10000 and clamps at zero instead of
    /// reversing sign. For example, velocity 2 with deceleration 0.003 over 100000 ticks becomes
    /// 1.97, and velocity 0.01 with the same numbers becomes 0.
    /// </summary>
    private double Decelerate(long elapsed, double deceleration, double velocity)
    {
      if (IsZero(velocity))
      {
        return 0;
      }
      double result;
      if (velocity < 0)
      {
        result = velocity + (deceleration * elapsed) / 10000;
      }
      else
      {
        result = velocity - (deceleration * elapsed) / 10000;
      }

      if (result < 0 && velocity > 0 || result > 0 && velocity < 0)
      {
        result = 0;
      }

      return result;
    }

    /// <summary>
    /// Runs on each timer tick. The distance moved uses the mean of the old and new velocity over
    /// the real elapsed ticks. Expansion acting on averageRadius gives this tick's scale; all
    /// deltas join the totals, and an inertial Delta is dispatched.
    /// </summary>
    private void ProcessInertia(InertiaState inertia)
    {
      long curTicks = DateTime.UtcNow.Ticks;
      long elapsed = curTicks - inertia.LastTicks;
      double averageX = inertia.VelocityX;
      double averageY = inertia.VelocityY;
      double averageExpansion = inertia.ExpansionVelocity;
      double averageRotation = inertia.RotationVelocity;

      inertia.VelocityX = Decelerate(elapsed, inertia.TranslationBehavior.XDeceleration, inertia.VelocityX);
      inertia.VelocityY = Decelerate(elapsed, inertia.TranslationBehavior.YDeceleration, inertia.VelocityY);
      inertia.ExpansionVelocity = Decelerate(elapsed, inertia.ExpansionBehavior.DecelerationInternal, inertia.ExpansionVelocity);
      inertia.RotationVelocity = Decelerate(elapsed, inertia.RotationBehavior.DecelerationInternal, inertia.RotationVelocity);
      averageX = (averageX + inertia.VelocityX) / 2;
      averageY = (averageY + inertia.VelocityY) / 2;
      averageExpansion = (averageExpansion + inertia.ExpansionVelocity) / 2;
      averageRotation = (averageRotation + inertia.RotationVelocity) / 2;

      inertia.LastTicks = curTicks;

      bool finished = false;
      // Finished once every averaged velocity is within IsZero of zero. This tick's deltas are
      // still applied before completing.
      if (IsZero(averageX) && IsZero(averageY) && IsZero(averageExpansion) && IsZero(averageRotation))
      {
        finished = true;
      }
      double deltaX = (double)elapsed * averageX / 10000;
      double deltaY = (double)elapsed * averageY / 10000;
      double deltaExpansion = (double)elapsed * averageExpansion / 10000;
      double deltaRotation = (double)elapsed * averageRotation / 10000;
      double deltaScale = 1;
      // When an expansion would shrink more than half the radius, it is clamped to -radius/2 + 1.
      // For example, radius 60 with expansion -40 becomes -29, giving scale 31/60. Radius 60 with
      // expansion 3 gives scale 63/60 = 1.05.
      if(this.averageRadius > 0)
      {
        if(this.averageRadius +( deltaExpansion * 2) < 0)
        {
          deltaExpansion = -averageRadius / 2 + 1;
        }
        if(this.averageRadius != 0)
        {
          deltaScale = (this.averageRadius + deltaExpansion) / this.averageRadius;
        }
      }

      this.cumulativeExpansion += deltaExpansion;
      this.cumulativeRotation += deltaRotation;
      this.cumulativeX += deltaX;
      this.cumulativeY += deltaY;
      this.cumulativeScale *= deltaScale;
      this.averageRadius += deltaExpansion;
      this.lastPosition = new System.Drawing.PointF((float)(this.lastPosition.X + deltaX), (float)(this.lastPosition.Y + deltaY));
      inertia.RemainderX += deltaX;
      inertia.RemainderY += deltaY;
      // On the final tick the rounded remainder is sent, and if nothing remains it completes
      // without a last Delta. On other ticks whole pixels are sent and the fraction is kept: a
      // remainder of 2.7 sends 2 and keeps 0.7.
      if (finished)
      {
        deltaX = Math.Round(inertia.RemainderX);
        deltaY = Math.Round(inertia.RemainderY);
        if (IsZero(deltaX) && IsZero(deltaY))
        {
          this.Complete(true);
          return;
        }
      }
      else
      {
        if (Math.Abs(inertia.RemainderX) >= 1)
        {
          deltaX = (int)inertia.RemainderX;
          inertia.RemainderX -= deltaX;
        }
        if (Math.Abs(inertia.RemainderY) >= 1)
        {
          deltaY = (int)inertia.RemainderY;
          inertia.RemainderY -= deltaY;
        }
      }

      ManipulationDelta delta = new ManipulationDelta
      {
        Translation = new System.Drawing.Point((int)deltaX, (int)deltaY),
        Scale = (float)deltaScale,
        Expansion = (float)deltaExpansion,
        Rotation = (float)deltaRotation
      };

      ManipulationVelocities velocities = new ManipulationVelocities(inertia.VelocityX, inertia.VelocityY, inertia.RotationVelocity, inertia.ExpansionVelocity);

      ManipulationDeltaEventArgs args = new ManipulationDeltaEventArgs(this.GetCumulative(), delta, true, System.Drawing.Point.Round(this.lastPosition), this.deviceType, velocities);
      this.dispatcher.ab(ManipulationEventKind.Delta, args);
      // Either a handler's Complete or the final tick ends inertia. The Completed args then carry
      // isInertia true, since the state is still Inertia.
      if (args.IsComplete)
      {
        this.Complete(true);
      }
      else if (finished)
      {
        this.Complete(true);
      }
    }

    /// <summary>
    /// Translation is truncated toward zero, so fractional inertial totals show only in whole
    /// pixels.
    /// </summary>
    private ManipulationDelta GetCumulative()
    {
      return new ManipulationDelta
      {
        Expansion = (float)this.cumulativeExpansion,
        Rotation = (float)this.cumulativeRotation,
        Scale = (float)this.cumulativeScale,
        Translation = new System.Drawing.Point((int)this.cumulativeX, (int)this.cumulativeY)
      };
    }

    /// <summary>
    /// Treats magnitudes up to double machine epsilon as zero.
    /// </summary>
    private static bool IsZero(double value)
    {
      return (Math.Abs(value) <= 2.2204460492503131E-16);
    }

    /// <summary>
    /// State of one inertia run, shared by StartInertia and each tick. Velocities are in units per
    /// 10000 ticks, and the remainders hold sub-pixel translation that has not been sent yet.
    /// </summary>
    private class InertiaState
    {
      public double VelocityX;
      public double VelocityY;
      public double ExpansionVelocity;
      public double RotationVelocity;
      public InertiaTranslationBehavior TranslationBehavior;
      public InertiaExpansionBehavior ExpansionBehavior;
      public InertiaRotationBehavior RotationBehavior;
      public long StartTicks;
      public long LastTicks;
      public double RemainderX;
      public double RemainderY;
    }

    /// <summary>
    /// Binds the timer's Tick to the owning processor and this run's state; each inertia run gets a
    /// new handler and state.
    /// </summary>
    private sealed class InertiaTickHandler
    {
      public ManipulationProcessor Owner;
      public InertiaState InertiaState;

      internal void OnTick(object sender, EventArgs e)
      {
        this.Owner.ProcessInertia(this.InertiaState);
      }
    }
  }
}
