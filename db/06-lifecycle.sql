-- Events of an animal's life: one LifeCycleRecord each (Type: LifecycleManager.eLifeCycleEventType), with the row of its kind

CREATE TABLE [LifeCycleRecord] (
    [InternalAnimalID] bigint NULL,
    [LifecycleEventID] bigint NULL,
    [EventID] bigint NULL,
    [Type] int NULL,
    [DateOfLastUpdate] datetime NULL,
    [DueDate] datetime NULL,
    [DoneDate] datetime NULL,
    [DateOfResults] datetime NULL,
    [Notes] nvarchar(max) NULL,
    [Superceded] int NULL,
    [NoteType] int NULL,
    [ReasonForChange] nvarchar(max) NULL,
    [PreEventRemindersSent] int NULL,
    [PostEventRemindersSent] int NULL,
    [DoneBy] nvarchar(max) NULL,
    [State] int NULL
)
GO

CREATE TABLE [BeefEvent] (
    [BeefEventID] bigint NULL,
    [EventType] int NULL,
    [Price] float NULL,
    [LifecycleEventID] bigint NULL,
    [Weight] float NULL
)
GO

CREATE TABLE [BreedingEvent] (
    [BreedingEventID] bigint NULL,
    [EventType] int NULL,
    [BirthDifficulty] int NULL,
    [AfterBirthDelivered] int NULL,
    [APHISNotified] int NULL,
    [KeepForBreeding] int NULL,
    [RelatedVetTreatmentID] bigint NULL,
    [NameBullPresent] nvarchar(max) NULL,
    [EarTagBullPresent] nvarchar(max) NULL,
    [AIAutoInformed] int NULL,
    [ScanType] nvarchar(max) NULL,
    [PregnancyResult] int NULL,
    [WeeksPregnant] int NULL,
    [DaysPregnant] int NULL,
    [NumInUtero] int NULL,
    [ServiceTreatType] int NULL,
    [NameOfService] nvarchar(max) NULL,
    [ObservedBy] nvarchar(max) NULL,
    [StrawsUsed] float NULL,
    [SireStockID] bigint NULL,
    [DoNotBreedReason] int NULL,
    [SemenCharge] int NULL,
    [InseminationCharge] int NULL,
    [ServiceLocation] int NULL,
    [SmsReported] int NULL,
    [HeatCode] int NULL,
    [BreedCode] int NULL,
    [OvarianState] int NULL,
    [UterianCondition] int NULL,
    [UterineGrade] int NULL,
    [FertilityDiagnosis] int NULL,
    [FertilityTreatment] int NULL,
    [LifecycleEventID] bigint NULL,
    [BreedingStage] int NULL,
    [DocilityScore] int NULL,
    [Malrepresentation] bit NULL,
    [ChildInternalAnimalID] bigint NULL
)
GO

CREATE TABLE [VetinaryTreatment] (
    [VetinaryEventID] bigint NULL,
    [LifecycleEventID] bigint NULL,
    [MedicalStockID] bigint NULL,
    [Name] nvarchar(max) NULL,
    [Supplier] nvarchar(max) NULL,
    [Units] int NULL,
    [Activity] int NULL,
    [BatchNumber] nvarchar(max) NULL,
    [CaseName] nvarchar(max) NULL,
    [CaseOpen] int NULL,
    [FollowUp] nvarchar(max) NULL,
    [DateTreatmentFinished] datetime NULL,
    [DateWithdrawalMeat] datetime NULL,
    [DateWithdrawalMilk] datetime NULL,
    [DateWithdrawalOrganic] datetime NULL,
    [TreatmentCategoryID] int NULL,
    [HealthCode] nvarchar(max) NULL,
    [UdderQuarter] int NULL,
    [DateWithdrawalOther] datetime NULL,
    [QuantityOfMedicine] float NULL,
    [ApplicationMethod] nvarchar(max) NULL
)
GO

CREATE TABLE [YieldEvent] (
    [YieldEventID] bigint NULL,
    [Yield] float NULL,
    [CummulativeYield] float NULL,
    [LifecycleEventID] bigint NULL
)
GO

CREATE TABLE [ScoreEvent] (
    [ScoreEventID] bigint NULL,
    [EventType] int NULL,
    [ScoreValue] float NULL,
    [LifecycleEventID] bigint NULL,
    [InternalFieldID] bigint NULL,
    [NoofSheep] int NULL,
    [FootOvergrown] bit NULL,
    [LesionID] int NULL,
    [LamenessinDays] int NULL,
    [Latitude] nvarchar(max) NULL,
    [Longtitude] nvarchar(max) NULL,
    [Images] nvarchar(max) NULL
)
GO


-- The calves born (or other done events of @eventType) in a herd, or in every herd of @enterpriseID when it is not 0:
-- BreedingEvent.GetCalfRecord through DataAccess.LoadCalfRecord
CREATE PROCEDURE GetCalfList @startDate datetime, @endDate datetime, @herdId bigint, @eventType int, @enterpriseID bigint
AS
BEGIN
    SELECT C.[NationalID], C.[Breed], C.[DateOfBirth], H.[FriendlyName], C.[SireName], C.[SireStockID], C.[VigourScore],
        C.[SizeScore], E.[DocilityScore], E.[Malrepresentation], E.[BirthDifficulty]
    FROM [BreedingEvent] E
    JOIN [LifeCycleRecord] L ON L.[LifecycleEventID] = E.[LifecycleEventID]
    JOIN [Animal] C ON C.[InternalAnimalID] = E.[ChildInternalAnimalID]
    JOIN [Herd] H ON H.[InternalHerdID] = C.[InternalHerdID]
    WHERE E.[EventType] = @eventType AND L.[State] = 2 AND L.[DoneDate] >= @startDate AND L.[DoneDate] <= @endDate
        AND ((@enterpriseID = 0 AND H.[InternalHerdID] = @herdId) OR (@enterpriseID <> 0 AND H.[EnterpriseID] = @enterpriseID))
    ORDER BY L.[DoneDate]
END
GO

-- Herd tasks (LifecycleManager.Task): a stored report picks the animals, TaskEventManager.GenerateEvents makes their due
-- events and maps each to its task in TaskEventMapper
CREATE TABLE [Task] (
    [TaskID] bigint NOT NULL PRIMARY KEY,
    [ReportName] nvarchar(100) NULL,
    [EnterpriseID] bigint NOT NULL,
    [HerdID] bigint NULL,
    [UserID] bigint NULL,
    [LiveDays] int NULL,
    [TaskName] nvarchar(100) NULL,
    [IsLive] int NULL,
    [AddWeight] int NULL,
    [Notes] nvarchar(max) NULL,
    [FertilityTreatment] int NULL,
    [DateOfLastUpdate] datetime NULL,
    [Activity] int NULL
)
GO

CREATE TABLE [TaskEventMapper] (
    [TaskID] bigint NOT NULL,
    [LifecycleEventID] bigint NOT NULL
)
GO

-- The reports an enterprise stored by name from the report maker, with the row filter they apply (LifecycleManager.StoredReport)
CREATE TABLE [StoredReport] (
    [EnterpriseID] bigint NOT NULL,
    [Name] nvarchar(100) NOT NULL,
    [Query] nvarchar(max) NULL
)
GO

-- The medicines a business has in stock (EnterpriseManager.MedicalStock), drawn on by each veterinary treatment
CREATE TABLE [MedicalStock] (
    [MedicalStockID] bigint NOT NULL PRIMARY KEY,
    [EnterpriseID] bigint NOT NULL,
    [BatchNumber] nvarchar(100) NULL,
    [Supplier] nvarchar(100) NULL,
    [QuantityPurchased] int NULL,
    [QuantityRemaining] float NULL,
    [Name] nvarchar(100) NULL,
    [Cost] float NULL,
    [Units] int NULL,
    [ApplicationMethod] nvarchar(100) NULL,
    [DateOfLastUpdate] datetime NULL,
    [ExpiryDate] datetime NULL,
    [PurchaseDate] datetime NULL,
    [MedicineType] int NULL,
    [MilkWithdrawalPeriod] int NULL,
    [MeatWithdrawalPeriod] int NULL,
    [OtherWithdrawalPeriod] int NULL,
    [OrganicWithdrawalPeriod] int NULL,
    [MedicineRemaining] int NULL
)
GO

-- Lameness (LamenessReports, ScoreEvent.ListFootrotRecords, Herd.GetSubGroupReport). ScoreEvent.EventType 4 is
-- eScoreType.Lameness; HerdScore.AnimalID is the flock's sub-group (list FlockSheepCategory)

-- How many live animals of the herd were last scored lame (2 or more) and so call for individual treatment
CREATE PROCEDURE IndividualTreatmentAlerts @herdId bigint
AS
BEGIN
    SELECT COUNT(*) FROM [Animal] A
    WHERE A.[InternalHerdID] = @herdId AND A.[State] = 1 AND A.[Superceded] = 0
        AND (SELECT TOP 1 S.[ScoreValue] FROM [ScoreEvent] S JOIN [LifeCycleRecord] L ON L.[LifecycleEventID] = S.[LifecycleEventID]
             WHERE L.[InternalAnimalID] = A.[InternalAnimalID] AND S.[EventType] = 4 ORDER BY L.[DoneDate] DESC) >= 2
END
GO

-- The herd's latest lameness score and its date
CREATE PROCEDURE LamenessRecordingAlerts @herdID bigint
AS
BEGIN
    SELECT TOP 1 L.[DoneDate], S.[ScoreValue], A.[NationalID] FROM [ScoreEvent] S
    JOIN [LifeCycleRecord] L ON L.[LifecycleEventID] = S.[LifecycleEventID]
    JOIN [Animal] A ON A.[InternalAnimalID] = L.[InternalAnimalID]
    WHERE A.[InternalHerdID] = @herdID AND S.[EventType] = 4
    ORDER BY L.[DoneDate] DESC
END
GO

-- The flock's mobility scores by pasture in the date range, with how many were lame (scored 2 or more)
CREATE PROCEDURE BatchLamenessAlerts @herdID bigint, @startDate datetime, @endDate datetime
AS
BEGIN
    SELECT H.*, H.[ScoreTwo] + H.[ScoreThree] + H.[ScoreFour] + H.[ScoreFive] AS [Lame] FROM [HerdScore] H
    WHERE H.[InternalHerdID] = @herdID AND H.[DoneDate] >= @startDate AND H.[DoneDate] <= @endDate
    ORDER BY H.[DoneDate]
END
GO

-- The animals of the herd scored with the lesion in the date range
CREATE PROCEDURE GetFootrotRecords @fromDate datetime, @toDate datetime, @lesionID int, @herdID bigint
AS
BEGIN
    SELECT A.[NationalID], A.[SheepCategory], L.[DoneDate], L.[DoneBy], S.* FROM [ScoreEvent] S
    JOIN [LifeCycleRecord] L ON L.[LifecycleEventID] = S.[LifecycleEventID]
    JOIN [Animal] A ON A.[InternalAnimalID] = L.[InternalAnimalID]
    WHERE A.[InternalHerdID] = @herdID AND S.[LesionID] = @lesionID AND L.[DoneDate] >= @fromDate AND L.[DoneDate] <= @toDate
    ORDER BY L.[DoneDate]
END
GO

-- The latest mobility score of each of the flock's sub-groups
CREATE PROCEDURE SubGroupReport @InternalHerdId bigint
AS
BEGIN
    SELECT H.* FROM [HerdScore] H
    WHERE H.[InternalHerdID] = @InternalHerdId
        AND H.[DoneDate] = (SELECT MAX(X.[DoneDate]) FROM [HerdScore] X WHERE X.[InternalHerdID] = H.[InternalHerdID] AND X.[AnimalID] = H.[AnimalID])
    ORDER BY H.[AnimalID]
END
GO
